// Stand-in for MyGeneration dOOdads' BusinessEntity: an entity is a DataTable with a current row.
// Saved queries ("[proc_X]") are looked up by name in the database's Queries table and run with
// their parameters bound by position as @p1, @p2, ...; the database is SQLite.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace MyGeneration.dOOdads
{
    public abstract class BusinessEntity
    {
        private DataTable _table = new DataTable();
        private DataRow _row;
        private int _pointer;
        private DynamicQuery _query;

        public string QuerySource { get; set; }
        public string MappingName { get; set; }
        public string SchemaStoredProcedure { get; set; } = string.Empty;

        public DynamicQuery Query
        {
            get { return _query ?? (_query = new DynamicQuery(this)); }
        }

        public DataView DefaultView
        {
            get { return _table.DefaultView; }
        }

        public bool EOF
        {
            get { return _row == null; }
        }

        /// <summary>
        /// A row filter on the loaded rows; the first row that passes becomes the current one.
        /// </summary>
        public string Filter
        {
            get { return _table.DefaultView.RowFilter; }
            set { _table.DefaultView.RowFilter = value; Rewind(); }
        }

        public void Rewind()
        {
            _pointer = 0;
            _row = DefaultView.Count > 0 ? DefaultView[0].Row : null;
        }

        public bool MoveNext()
        {
            _pointer++;
            _row = _pointer < DefaultView.Count ? DefaultView[_pointer].Row : null;
            return _row != null;
        }

        public virtual void AddNew()
        {
            if (_table.Columns.Count == 0)
                LoadFromSql("SELECT * FROM [" + QuerySource + "] WHERE 0 = 1", null, CommandType.Text);
            _row = _table.NewRow();
            _table.Rows.Add(_row);
        }

        public virtual void FlushData()
        {
            _table = new DataTable();
            _row = null;
            _query = null;
        }

        public void DeleteAll()
        {
            foreach (DataRow row in _table.Select())
                row.Delete();
            _row = null;
        }

        public virtual string GetAutoKeyColumn()
        {
            return string.Empty;
        }

        protected abstract IDbCommand GetInsertCommand();
        protected abstract IDbCommand GetUpdateCommand();
        protected abstract IDbCommand GetDeleteCommand();

        /// <summary>
        /// Writes the added, changed and deleted rows through the entity's saved queries; an added
        /// row gets the new autonumber in its auto key column.
        /// </summary>
        public virtual void Save()
        {
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (DataRow row in _table.Select(null, null, DataViewRowState.Deleted | DataViewRowState.Added | DataViewRowState.ModifiedCurrent))
                {
                    IDbCommand command = row.RowState == DataRowState.Added ? GetInsertCommand()
                        : row.RowState == DataRowState.Deleted ? GetDeleteCommand() : GetUpdateCommand();
                    ArrayList values = new ArrayList();
                    foreach (IDataParameter parameter in command.Parameters)
                    {
                        DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : parameter.SourceVersion;
                        values.Add(row[parameter.SourceColumn, version]);
                    }
                    using (SqliteCommand sql = SavedQuery(connection, command.CommandText, values))
                    {
                        sql.Transaction = transaction;
                        sql.ExecuteNonQuery();
                    }
                    string autoKey = GetAutoKeyColumn();
                    if (row.RowState == DataRowState.Added && !string.IsNullOrEmpty(autoKey))
                        using (SqliteCommand identity = Command(connection, "SELECT last_insert_rowid()", new object[0]))
                            row[autoKey] = Convert.ToInt32(identity.ExecuteScalar());
                }
                transaction.Commit();
            }
            _table.AcceptChanges();
        }

        /// <summary>
        /// Runs a saved query with the parameters' values in order, and loads its rows.
        /// </summary>
        protected bool LoadFromSql(string storedProcedure, ListDictionary parameters)
        {
            return LoadFromSql(storedProcedure, parameters, CommandType.StoredProcedure);
        }

        protected bool LoadFromSql(string sql, ListDictionary parameters, CommandType commandType)
        {
            // Unlike dOOdads, which binds each key of the dictionary as a parameter object
            // carrying its value, this stub ignores the keys and keeps only the values, in the
            // dictionary's order.
            ArrayList values = new ArrayList();
            if (parameters != null)
                values.AddRange(parameters.Values);
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = commandType == CommandType.StoredProcedure
                ? SavedQuery(connection, sql, values) : Command(connection, sql, values))
                Load(command);
            return _table.Rows.Count > 0;
        }

        /// <summary>
        /// dOOdads hands back a reader still open on its connection; this stub reads every row into
        /// a DataTable first, so the connection is closed on return and the reader walks a copy.
        /// </summary>
        protected IDataReader LoadFromSqlReader(string storedProcedure)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = SavedQuery(connection, storedProcedure, new ArrayList()))
            {
                DataTable table = new DataTable();
                table.Load(command.ExecuteReader());
                return table.CreateDataReader();
            }
        }

        internal void Load(SqliteCommand command)
        {
            _table = new DataTable(MappingName);
            using (IDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    _table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    _table.Rows.Add(values);
                }
            }
            _table.AcceptChanges();
            Rewind();
        }

        internal static SqliteCommand Command(SqliteConnection connection, string sql, IList values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (object value in values)
                command.Parameters.Add(new SqliteParameter("@p" + (command.Parameters.Count + 1), value ?? DBNull.Value));
            return command;
        }

        private static SqliteCommand SavedQuery(SqliteConnection connection, string name, IList values)
        {
            using (SqliteCommand find = Command(connection, "SELECT Sql FROM Queries WHERE Name = @p1", new[] { name.Trim('[', ']') }))
            {
                string sql = find.ExecuteScalar() as string;
                if (sql == null)
                    throw new InvalidOperationException("No saved query " + name);
                return Command(connection, sql, values);
            }
        }

        private static readonly object creating = new object();

        /// <summary>
        /// Opens the database that the setting "dbConnection" names, a relative file in the
        /// program's folder; a missing database file is created, once, from the schema script
        /// that the setting "dbSchema" names.
        /// </summary>
        internal static SqliteConnection Open()
        {
            SqliteConnectionStringBuilder settings = new SqliteConnectionStringBuilder(ConfigurationManager.AppSettings["dbConnection"]);
            settings.DataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.DataSource);
            SqliteConnection connection = new SqliteConnection(settings.ConnectionString);
            lock (creating)
            {
                bool create = !File.Exists(settings.DataSource);
                connection.Open();
                if (create)
                    using (SqliteCommand schema = Command(connection,
                        File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["dbSchema"])), new object[0]))
                        schema.ExecuteNonQuery();
            }
            return connection;
        }

        private object Value(string column)
        {
            return _row[column];
        }

        public bool IsColumnNull(string column) { return _row.IsNull(column); }
        public void SetColumnNull(string column) { _row[column] = DBNull.Value; }

        // A null column makes each typed getter throw InvalidCastException.
        protected int Getint(string column) { return Convert.ToInt32(Value(column)); }
        protected void Setint(string column, int value) { _row[column] = value; }
        protected string Getstring(string column) { return (string)Value(column); }
        protected void Setstring(string column, string value) { _row[column] = value; }
        protected DateTime GetDateTime(string column) { return Convert.ToDateTime(Value(column)); }
        protected void SetDateTime(string column, DateTime value) { _row[column] = value; }
        protected double Getdouble(string column) { return Convert.ToDouble(Value(column)); }
        protected void Setdouble(string column, double value) { _row[column] = value; }
        protected bool Getbool(string column) { return Convert.ToBoolean(Value(column)); }
        protected void Setbool(string column, bool value) { _row[column] = value; }

        protected string GetintAsString(string column) { return Getint(column).ToString(); }
        protected int SetintAsString(string column, string value) { return int.Parse(value); }
        protected string GetstringAsString(string column) { return Getstring(column); }
        protected string SetstringAsString(string column, string value) { return value; }
        protected string GetDateTimeAsString(string column) { return GetDateTime(column).ToString(); }
        protected DateTime SetDateTimeAsString(string column, string value) { return DateTime.Parse(value); }
        protected string GetdoubleAsString(string column) { return Getdouble(column).ToString(); }
        protected double SetdoubleAsString(string column, string value) { return double.Parse(value); }
        protected string GetboolAsString(string column) { return Getbool(column).ToString(); }
        protected bool SetboolAsString(string column, string value) { return bool.Parse(value); }
    }

    /// <summary>
    /// The Access flavour of an entity; here it runs on SQLite like the base.
    /// </summary>
    public abstract class OleDbEntity : BusinessEntity
    {
    }
}
