// Stand-in for the framework's System.Data.OracleClient (not the product's code): no Oracle
// server can be had here, so these classes hand the work on to PostgreSQL (stubs/start.sh)
// through Npgsql. Only the members src/OracleHelper.cs calls are here. The Oracle SQL is
// passed through as written, but for what PostgreSQL can't parse (SCHEMA.SEQ.NEXTVAL, a bare
// SYSDATE, CREATE SEQUENCE's NOMAXVALUE/NOMINVALUE/NOCYCLE/NOORDER); results come back as
// Oracle gives them: column names in upper case, numbers as decimal, dates as DateTime.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleException : DbException
    {
        internal OracleException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection(string connectionString)
        {
            // Only HOST, PORT, SERVICE_NAME, User ID and PassWord are read from the connection
            // string, and a missing PORT gives 1521. Pooling is off, so every Open makes a new
            // server connection, whereas System.Data.OracleClient pools connections by default.
            Inner = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
            {
                Host = Part(connectionString, @"HOST\s*=\s*([^)\s]+)"),
                Port = int.Parse(Part(connectionString, @"PORT\s*=\s*(\d+)") ?? "1521"),
                Database = Part(connectionString, @"SERVICE_NAME\s*=\s*([^)\s]+)")?.ToLowerInvariant(),
                // Oracle 的用户名不区分大小写，PostgreSQL 的角色名为小写
                Username = Part(connectionString, @"User ID\s*=\s*([^;]+)")?.Trim().ToLowerInvariant(),
                Password = Part(connectionString, @"PassWord\s*=\s*([^;]+)")?.Trim(),
                Pooling = false
            }.ConnectionString);
        }

        private static string Part(string text, string pattern)
        {
            Match m = Regex.Match(text ?? "", pattern, RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Oracle.Run(() => { Inner.Open(); return 0; }); }

        public void Close() { Inner.Close(); }

        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(Oracle.Run(() => Inner.BeginTransaction()));
        }

        public DataTable GetSchema(string collectionName)
        {
            return Oracle.Run(() => Inner.GetSchema(collectionName));
        }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OracleTransaction : IDisposable
    {
        internal readonly NpgsqlTransaction Inner;

        internal OracleTransaction(NpgsqlTransaction inner) { Inner = inner; }

        public void Commit() { Oracle.Run(() => { Inner.Commit(); return 0; }); }

        public void Rollback() { Oracle.Run(() => { Inner.Rollback(); return 0; }); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OracleCommand : IDisposable
    {
        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleTransaction Transaction { get; set; }

        internal NpgsqlCommand ToNpgsql()
        {
            return new NpgsqlCommand(Oracle.Rewrite(CommandText), Connection.Inner,
                                     Transaction == null ? null : Transaction.Inner);
        }

        public int ExecuteNonQuery()
        {
            using (NpgsqlCommand cmd = ToNpgsql())
            {
                return Oracle.Run(() => cmd.ExecuteNonQuery());
            }
        }

        public object ExecuteScalar()
        {
            using (NpgsqlCommand cmd = ToNpgsql())
            {
                object value = Oracle.Run(() => cmd.ExecuteScalar());
                return value == null ? null : Oracle.Value(value, Oracle.Type(value.GetType()));
            }
        }

        /// <summary>
        /// Dispose has an empty body here. Each Execute call makes and disposes its own Npgsql
        /// command, so nothing is held between calls.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class OracleDataAdapter
    {
        internal readonly NpgsqlDataAdapter Inner;

        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            Inner = new NpgsqlDataAdapter(new OracleCommand(selectCommandText, selectConnection).ToNpgsql());
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable raw = new DataTable();
            int count = Oracle.Run(() => Inner.Fill(raw));
            // Fill always adds a new table named srcTable. If the DataSet already holds a table of
            // that name, DataTableCollection.Add throws, whereas the library's Fill loads rows
            // into the existing table.
            DataTable table = new DataTable(srcTable);
            foreach (DataColumn column in raw.Columns)
            {
                table.Columns.Add(column.ColumnName.ToUpperInvariant(), Oracle.Type(column.DataType));
            }
            foreach (DataRow row in raw.Rows)
            {
                object[] values = row.ItemArray;
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = Oracle.Value(values[i], table.Columns[i].DataType);
                }
                table.Rows.Add(values);
            }
            table.AcceptChanges();
            dataSet.Tables.Add(table);
            return count;
        }

        public int Update(DataTable dataTable)
        {
            return Oracle.Run(() => Inner.Update(dataTable));
        }
    }

    public sealed class OracleCommandBuilder
    {
        public OracleCommandBuilder(OracleDataAdapter adapter)
        {
            // 构建器挂在适配器的 RowUpdating 事件上，为 Update 生成 INSERT/UPDATE/DELETE
            new NpgsqlCommandBuilder(adapter.Inner);
        }
    }

    internal static class Oracle
    {
        /// <summary>把 PostgreSQL 读不懂的 Oracle 写法改写过来</summary>
        internal static string Rewrite(string sql)
        {
            if (sql == null) return null;
            // Only the last dotted part before NEXTVAL is dropped, so A.B.NEXTVAL becomes
            // nextval('A.B') and B.NEXTVAL becomes nextval('B'), with the sequence name passed as
            // a string.
            sql = Regex.Replace(sql, @"\b((?:\w+\.)?\w+)\.NEXTVAL\b", "nextval('$1')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bSYSDATE\b(?!\s*\()", "SYSDATE()", RegexOptions.IgnoreCase);
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+SEQUENCE\b", RegexOptions.IgnoreCase))
            {
                sql = Regex.Replace(sql, @"\bNO(MAXVALUE|MINVALUE|CYCLE)\b", "NO $1", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bNOORDER\b", "", RegexOptions.IgnoreCase);
            }
            return sql;
        }

        internal static Type Type(Type type)
        {
            switch (System.Type.GetTypeCode(type))
            {
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.Double:
                    return typeof(decimal);
                default:
                    return type;
            }
        }

        internal static object Value(object value, Type type)
        {
            return value is DBNull || value.GetType() == type ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>数据库错误以 OracleException 抛出，带服务器的消息</summary>
        internal static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (NpgsqlException ex)
            {
                throw new OracleException(ex.Message, ex);
            }
        }
    }
}
