// Stand-in for the OleDb command and parameter types of System.Data, which Mono leaves
// unimplemented (they throw NotImplementedException). The generated data layer only fills these
// as containers for the dOOdads stand-in, which runs them on SQLite; so they hold the command
// text and the parameters, and do nothing else. Compiled into Tracker.DataLayer, where these
// types take the place of the framework's.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;

namespace System.Data.OleDb
{
    public enum OleDbType { Boolean, Date, Double, LongVarWChar, Numeric, VarWChar }

    public class OleDbParameter : IDataParameter
    {
        public OleDbParameter(string name, OleDbType dataType, int size)
        {
            ParameterName = name;
            OleDbType = dataType;
            Size = size;
        }

        public OleDbType OleDbType { get; set; }
        public int Size { get; set; }
        public DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public bool IsNullable { get { return true; } }
        public string ParameterName { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection : Collection<OleDbParameter>, IDataParameterCollection
    {
        public new OleDbParameter Add(OleDbParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public object this[string parameterName]
        {
            get { return this[IndexOf(parameterName)]; }
            set { this[IndexOf(parameterName)] = (OleDbParameter)value; }
        }

        public bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }

        public int IndexOf(string parameterName)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].ParameterName == parameterName)
                    return i;
            return -1;
        }

        public void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
    }

    public class OleDbCommand : IDbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public IDbConnection Connection { get; set; }
        public IDbTransaction Transaction { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }

        public OleDbParameterCollection Parameters { get { return parameters; } }
        IDataParameterCollection IDbCommand.Parameters { get { return parameters; } }

        // The commands are run by the dOOdads stand-in, never by themselves.
        public void Cancel() { throw new NotSupportedException(); }
        public IDbDataParameter CreateParameter() { throw new NotSupportedException(); }
        public int ExecuteNonQuery() { throw new NotSupportedException(); }
        public IDataReader ExecuteReader() { throw new NotSupportedException(); }
        public IDataReader ExecuteReader(CommandBehavior behavior) { throw new NotSupportedException(); }
        public object ExecuteScalar() { throw new NotSupportedException(); }
        public void Prepare() { throw new NotSupportedException(); }
        public void Dispose() { }
    }
}
