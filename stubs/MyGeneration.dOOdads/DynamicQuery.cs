// Stand-in for MyGeneration dOOdads' dynamic queries: builds one SELECT on the entity's
// QuerySource from its where, aggregate, result column and order parameters, values bound as
// parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;

namespace MyGeneration.dOOdads
{
    public class WhereParameter
    {
        /// <summary>
        /// dOOdads has more operands, such as greater-than and between; this stub has only these
        /// four.
        /// </summary>
        public enum Operand { Equal, NotEqual, Like, In }
        public enum Dir { ASC, DESC }
        public enum Conj { And, Or }

        /// <summary>
        /// The IDataParameter argument is ignored in this stub, unlike dOOdads, which keeps it and
        /// sets the value on it; here the value is bound later as a numbered parameter.
        /// </summary>
        public WhereParameter(string column, IDataParameter param)
        {
            Column = column;
        }

        public string Column { get; private set; }
        public object Value { get; set; }
        public Operand Operator { get; set; }
        public Conj Conjuction { get; set; }
    }

    public class AggregateParameter
    {
        /// <summary>
        /// Count is the only function in this stub; dOOdads also offers sum, average, minimum and
        /// maximum, among others.
        /// </summary>
        public enum Func { Count }

        public AggregateParameter(string column, IDataParameter param)
        {
            Column = column;
        }

        public string Column { get; private set; }
        public Func Function { get; set; }
    }

    public class DynamicQuery
    {
        private readonly BusinessEntity _entity;
        private readonly List<WhereParameter> _where = new List<WhereParameter>();
        private readonly List<AggregateParameter> _aggregates = new List<AggregateParameter>();
        private readonly List<string> _columns = new List<string>();
        private readonly List<string> _orderBy = new List<string>();

        public DynamicQuery(BusinessEntity entity)
        {
            _entity = entity;
        }

        public int Top { get; set; }

        public void AddWhereParameter(WhereParameter parameter) { _where.Add(parameter); }
        public void AddAggregateParameter(AggregateParameter parameter) { _aggregates.Add(parameter); }
        public void FlushWhereParameters() { _where.Clear(); }
        public void FlushAggregateParameters() { _aggregates.Clear(); }
        public void ResultColumnsClear() { _columns.Clear(); }
        public void AddResultColumn(string column) { _columns.Add("[" + column + "]"); }

        public void AddOrderBy(string column, WhereParameter.Dir direction)
        {
            _orderBy.Add("[" + column + "] " + direction);
        }

        /// <summary>
        /// Replaces the entity's rows with the query's result.
        /// </summary>
        public bool Load()
        {
            List<object> values = new List<object>();
            using (SqliteConnection connection = BusinessEntity.Open())
            using (SqliteCommand command = BusinessEntity.Command(connection, Sql(values), values))
                _entity.Load(command);
            return _entity.DefaultView.Count > 0;
        }

        internal string Sql(List<object> values)
        {
            List<string> select = new List<string>(_columns);
            foreach (AggregateParameter aggregate in _aggregates)
                select.Add(aggregate.Function.ToString().ToUpperInvariant() + "([" + aggregate.Column + "])");
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(select.Count > 0 ? string.Join(", ", select) : "*");
            sql.Append(" FROM [" + _entity.QuerySource + "]");
            string where = string.Empty;
            foreach (WhereParameter parameter in _where)
            {
                string condition = Condition(parameter, values);
                if (condition != null)
                    where += (where.Length == 0 ? " WHERE " : " " + parameter.Conjuction.ToString().ToUpperInvariant() + " ") + condition;
            }
            sql.Append(where);
            if (_orderBy.Count > 0)
                sql.Append(" ORDER BY " + string.Join(", ", _orderBy));
            if (Top > 0)
                sql.Append(" LIMIT " + Top);
            return sql.ToString();
        }

        /// <summary>
        /// The SQL of one condition; an In without a list adds none.
        /// </summary>
        private static string Condition(WhereParameter parameter, List<object> values)
        {
            string column = "[" + parameter.Column + "]";
            switch (parameter.Operator)
            {
                case WhereParameter.Operand.In:
                    if (parameter.Value == null || parameter.Value.ToString().Length == 0)
                        return null;
                    string[] items = parameter.Value.ToString().Split(',');
                    List<string> names = new List<string>();
                    foreach (string item in items)
                        names.Add(Add(values, item.Trim()));
                    return column + " IN (" + string.Join(", ", names) + ")";
                case WhereParameter.Operand.NotEqual:
                    return column + " <> " + Add(values, parameter.Value);
                case WhereParameter.Operand.Like:
                    return column + " LIKE " + Add(values, parameter.Value);
                default:
                    if (parameter.Value == null)
                        return column + " IS NULL";
                    return column + " = " + Add(values, parameter.Value);
            }
        }

        private static string Add(List<object> values, object value)
        {
            values.Add(value);
            return "@p" + values.Count;
        }
    }
}
