/*
 * Wraps System.Data.OracleClient around one connection string held in ConnStr, set by a
 * constructor or the ConnString property. Each operation opens its own OracleConnection in a using
 * block. It runs a query, command, transaction or adapter update and closes the connection through
 * CloseConn in a finally block, so calls share no connection. Caught driver errors are rethrown as
 * plain Exception objects carrying only the original message. DBTable_GetSchemaFixDataType uses
 * ExcuteSqlGetDataSet to align a caller-supplied column-description table with the real table's
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OracleClient;

namespace SocketTransfer.SDK
{
    public class OracleHelper
    {
        /// <summary>
        /// The parameterless constructor leaves this null, so it has to be assigned through
        /// ConnString before any connection can be opened.
        /// </summary>
        private string ConnStr = null;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="OracleConnStr">Oracle数据连接字符串</param>
        public OracleHelper(string OracleConnStr)
        {
            ConnStr = OracleConnStr;
        }
        /// <summary>
        /// 初始化默认连接
        /// </summary>
        public OracleHelper()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="Server">服务器</param>
        /// <param name="Name">数据库名称</param>
        /// <param name="UserName">用户名</param>
        /// <param name="UserPwd">密码</param>
        public OracleHelper(string Server, string Name, string UserName, string UserPwd)
        {
            // A four-argument call binds to this overload rather than the one with an optional
            // port, because C# prefers a candidate that needs no default arguments; both yield a
            // TCP descriptor on port 1521 with a dedicated server and service name Name.
            ConnStr = @"Data Source=(DESCRIPTION =(ADDRESS = (PROTOCOL = TCP)(HOST = " + Server + ")(PORT = 1521))(CONNECT_DATA =(SERVER = DEDICATED)(SERVICE_NAME = " + Name + "))); User ID=" + UserName + "; PassWord=" + UserPwd;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="Server">服务器</param>
        /// <param name="Name">数据库名称</param>
        /// <param name="UserName">用户名</param>
        /// <param name="UserPwd">密码</param>
        /// <param name="Port_Num">端口</param>
        public OracleHelper(string Server, string Name, string UserName, string UserPwd, string Port_Num = "1521")
        {
            // Same descriptor as above, with Port_Num inserted as the port.
            ConnStr = @"Data Source=(DESCRIPTION =(ADDRESS = (PROTOCOL = TCP)(HOST = " + Server + ")(PORT = " + Port_Num + "))(CONNECT_DATA =(SERVER = DEDICATED)(SERVICE_NAME = " + Name + "))); User ID=" + UserName + "; PassWord=" + UserPwd;
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnString
        {
            set { ConnStr = value; }
            get { return ConnStr; }
        }

        /// <summary>
        /// 获取数据库中的表名
        /// </summary>
        /// <returns>数据库中的表名</returns>
        public DataTable GetTableName()
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                try
                {
                    conn.Open();
                    DataTable table = conn.GetSchema("Tables");
                    // Closing and disposing before returning causes no trouble later: CloseConn in
                    // finally acts only on an Open connection.
                    conn.Close();
                    conn.Dispose();
                    return table;
                }
                catch (Exception ex)
                {
                    // Any exception, not only OracleException, is reduced to its message here.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }
        }
        /// <summary>
        /// 获取视图
        /// </summary>
        /// <returns></returns>
        public DataTable GetViewName()
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                try
                {

                    conn.Open();
                    DataTable table = conn.GetSchema("Views");
                    conn.Close();
                    conn.Dispose();
                    return table;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }

        }
        /// <summary>
        /// 获取数据库中的表名
        /// </summary>
        /// <returns>数据库中的表名</returns>
        public DataTable GetTableName_Old()
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                DataSet ds = new DataSet();
                // Lists the current user's tables joined with their comments, ordered by table
                // name.
                string sql = "select a.TABLE_NAME,b.COMMENTS from user_tables a,user_tab_comments b WHERE a.TABLE_NAME=b.TABLE_NAME order by TABLE_NAME ";
                try
                {
                    conn.Open();
                    OracleDataAdapter myda = new OracleDataAdapter(sql, conn);
                    myda.Fill(ds, "temp");
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
                // Fill creates the table "temp", so Tables[0] exists whenever no exception
                // escaped.
                return ds.Tables[0];
            }
        }




        /// <summary>
        /// 测试数据库连接
        /// </summary>
        public void TestConn()
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            using (OracleCommand cmd = new OracleCommand())
            {
                try
                {
                    // Success is silent; a failure to open surfaces as an Exception carrying the
                    // driver's message.
                    conn.Open();
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }
        }

        /// <summary>
        /// 执行Oracle查询
        /// </summary>
        /// <param name="SQLString">SQL</param>
        /// <returns>执行结果：Int</returns>
        public int ExcuteSql(string SQLString)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            using (OracleCommand cmd = new OracleCommand(SQLString, conn))
            {
                try
                {
                    conn.Open();
                    // Returns the affected-row count reported by ExecuteNonQuery.
                    int ret = cmd.ExecuteNonQuery();
                    conn.Close();
                    return ret;
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }
        }

        /// <summary>
        /// 执行Oracle并获取数据集
        /// </summary>
        /// <param name="SQLString">SQL查询</param>
        /// <param name="TableName">表名</param>
        /// <returns>数据集</returns>
        public DataSet ExcuteSqlGetDataSet(string SQLString, string TableName="Template")
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                DataSet ds = new DataSet();
                try
                {
                    conn.Open();
                    OracleDataAdapter myda = new OracleDataAdapter(SQLString, conn);
                    // Fill runs on the already open connection and leaves it open, so the finally
                    // block closes it; the result table is named TableName.
                    myda.Fill(ds, TableName);
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }

                return ds;
            }
        }

        /// <summary>
        /// 执行多条数据库操作命令(优化过)
        /// </summary>
        /// <param name="SQLStringArray">SQL命令列表</param>
        public void ExecuteSqlTran(string[] SQLStringArray)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                // Open is outside the try, so a connection failure propagates unwrapped. The
                // statements then share one transaction: either all commit, or the first failure
                // rolls back the earlier ones and is rethrown as its message. Null or empty
                // entries are not skipped here, unlike in the List overload.
                conn.Open();
                using (OracleTransaction tx = conn.BeginTransaction())
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Transaction = tx;
                    cmd.Connection = conn;
                    try
                    {
                        for (int n = 0; n < SQLStringArray.Length; n++)
                        {
                            cmd.CommandText = SQLStringArray[n];
                            cmd.ExecuteNonQuery();
                        }
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        tx.Rollback();
                        throw new Exception(ex.Message);
                    }
                    finally
                    {
                        CloseConn(conn);
                        cmd.Dispose();
                        tx.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 执行多条数据库操作命令
        /// </summary>
        /// <param name="SQLStringArray">SQL命令列表</param>
        public void ExecuteSqlTran(List<string> SQLStringArray)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                // Same transaction pattern as the array overload, but null or empty statements are
                // skipped, and only OracleException triggers the explicit Rollback; other
                // exceptions go straight to the finally block, which closes the connection.
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                OracleTransaction tx = conn.BeginTransaction();
                cmd.Transaction = tx;
                try
                {
                    //循环
                    foreach (string strsql in SQLStringArray)
                    {
                        if (!string.IsNullOrEmpty(strsql))
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tx.Commit();
                }
                catch (OracleException ex)
                {
                    tx.Rollback();
                    throw new Exception(ex.Message);
                }
                finally
                {
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    cmd.Dispose();
                    tx.Dispose();
                }
            }
        }

        /// <summary>
        /// 根据表名更新DataTable
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="SqlStr">连接SQL</param>
        public void UpdateDataTable(DataTable dt, string SqlStr)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                conn.Open();
                try
                {
                    OracleDataAdapter da = new OracleDataAdapter(SqlStr, conn);
                    // The command builder derives INSERT, UPDATE and DELETE commands from the
                    // SELECT in SqlStr, which needs a primary or unique key for updates and
                    // deletes; da.Update then applies each row according to its RowState.
                    OracleCommandBuilder oracleBuilder = new OracleCommandBuilder(da);
                    da.Update(dt);
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }
        }



        /// <summary>
        /// 将两张表的数据保存进数据库
        /// </summary>
        /// <param name="ParentTable">父表</param>
        /// <param name="ChildTable">子表</param>
        /// <param name="SqlStr">SQL语句</param>
        public void UpdateDataTable(DataTable ParentTable, DataTable ChildTable, string[] SqlStr, string mainName)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            {
                DataSet ds = new DataSet();
                conn.Open();
                try
                {
                    OracleDataAdapter da = new OracleDataAdapter(SqlStr[0], conn);
                    OracleCommandBuilder oBuilder = new OracleCommandBuilder(da);
                    OracleDataAdapter da1 = new OracleDataAdapter(SqlStr[1], conn);
                    OracleCommandBuilder oBuilder1 = new OracleCommandBuilder(da1);

                    // Adding the tables to a fresh DataSet fails if either already belongs to
                    // another DataSet; the relation links both tables on their column named
                    // mainName.
                    ds.Tables.Add(ParentTable);
                    ds.Tables.Add(ChildTable);
                    ds.Relations.Add(new DataRelation("ParentChild", ds.Tables[0].Columns[mainName], ds.Tables[1].Columns[mainName]));

                    // The parent table, from SqlStr[0], is written first and the child, from
                    // SqlStr[1], second, each through its own generated commands on the same
                    // connection.
                    da.Update(ds.Tables[0]);
                    da1.Update(ds.Tables[1]);
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }

        }

        /// <summary>
        /// 执行一条有返回值的查询
        /// </summary>
        /// <param name="SQLString">查询SQL语句</param>
        /// <returns>对象</returns>
        public object ExcuteSqlBackData(string SQLString)
        {
            using (OracleConnection conn = new OracleConnection(ConnStr))
            using (OracleCommand cmd = new OracleCommand())
            {
                try
                {
                    // GetConn opens the connection only if it is closed; ExecuteScalar yields the
                    // first column of the first row, or null when there are no rows.
                    cmd.Connection = GetConn(conn);
                    cmd.CommandText = SQLString;
                    object ret = cmd.ExecuteScalar();
                    CloseConn(conn);
                    return ret;
                }
                catch (OracleException ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    CloseConn(conn);
                }
            }
        }

        /// <summary>
        /// 获取连接
        /// </summary>
        /// <param name="conn">连接</param>
        /// <returns></returns>
        public OracleConnection GetConn(OracleConnection oleConn)
        {
            // Only a Closed connection is opened; a connection in any other state is returned as
            // is.
            if (oleConn.State == ConnectionState.Closed)
            {
                oleConn.Open();
            }
            return oleConn;
        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="oleConn">连接</param>
        public void CloseConn(OracleConnection oleConn)
        {
            // Acts only when the state is Open, so a second call or a call after a manual Close
            // does nothing.
            if (oleConn.State == ConnectionState.Open)
            {
                oleConn.Close();
                oleConn.Dispose();//释放所有连接
            }
        }

        #region 数据修复业务
        /// <summary>
        /// Normalizes a column-description table against the real columns of tableName and marks a
        /// key column when none is flagged. The table has columns Column_Name, Column_DataType,
        /// Column_DefaultValue, Column_IsNullable, Column_IsKey and Column_Comment. tableName may
        /// contain only word characters, $, # or dots; anything else, including null, throws
        /// ArgumentException before any SQL is built.
        /// </summary>
        public void DBTable_GetSchemaFixDataType(DataTable dataTable, string tableName)
        {
            //表名只允许标识符字符，防止拼接进SQL
            if (!Regex.IsMatch(tableName ?? "", @"^[\w$#.]+$"))
            {
                throw new ArgumentException("表名不合法", "tableName");
            }
            //查询具体表的数据集，通过填充daatable查询结构并修复数据类型
            DataTable schemaTable = this.ExcuteSqlGetDataSet("Select * from " + tableName + " where 1=2", "temp").Tables[0];
            bool IsFixKey = false; //表中的主键是否已修复
            foreach (DataRow dtRow in dataTable.Rows)
            {
                // Removes every space and double quote from the default-value text.
                dtRow["Column_DefaultValue"] = dtRow["Column_DefaultValue"].ToString().Replace(" ", "").Replace("\"", ""); //默认值去除某些可能添加的字符
                // Values are lowered and mapped to "True" or "False": "YES" becomes "yes" then
                // "True", "N" becomes "n" then "False", and "true" ends as "True".
                dtRow["Column_IsNullable"] = dtRow["Column_IsNullable"].ToString().ToLower()
                    .Replace("no", "False").Replace("yes", "True")
                    .Replace("n", "False").Replace("y", "True")
                    .Replace("false", "False").Replace("true", "True");    //是否可空  修复
                dtRow["Column_IsKey"] = dtRow["Column_IsKey"].ToString().ToLower()
                    .Replace("no", "False").Replace("yes", "True")
                    .Replace("n", "False").Replace("y", "True")
                    .Replace("false", "False").Replace("true", "True"); //是否主键  修复
                if (string.IsNullOrEmpty(dtRow["Column_Comment"].ToString()))
                {
                    dtRow["Column_Comment"] = dtRow["Column_Name"];	//如果注释没有，则使用字段的名称
                }

                foreach (DataColumn column in schemaTable.Columns)//如果字段名相同，则数据类型就换成后台
                {
                 
                        // Names are compared case-insensitively, and the first match ends the
                        // inner loop whether or not the type was replaced.
                        if (dtRow["Column_Name"].ToString().ToLower()== column.ColumnName.ToLower()) 
                        {
                            if (dtRow["Column_DataType"].ToString() != "System.Double")//如果是double类型 而且改动了小数点后的个数会出现异常 
                            {
                                dtRow["Column_DataType"] = column.DataType.ToString();
                                break;
                            }

                            break;
                        }
                }
                if (dtRow["Column_IsKey"].ToString() == "True")
                {
                    IsFixKey = true;
                }
            }
            if (!IsFixKey)//如果数据库中没主键，后台系统一条记录定位困难
            {
                // The fallback key is the text after the first underscore plus "_ID": "T_SELLDATA"
                // gives "SELLDATA_ID", and a name without an underscore, such as "SELLDATA", gives
                // the same.
                string key = string.Empty;
                if (tableName.IndexOf("_") >= 0)
                {
                    key = tableName.Substring(tableName.IndexOf("_") + 1);
                }
                else
                {
                    key = tableName;
                }
                key += "_ID";
                foreach (DataRow dtRow in dataTable.Rows)
                {
                    // The comparison is case-sensitive, and only the first matching row is marked.
                    if (dtRow["Column_Name"].ToString() == key)
                    {
                        dtRow["Column_IsKey"] = "True";
                        break;
                    }
                }
            }
            // AcceptChanges leaves every row Unchanged, so a later adapter Update does not treat
            // these edits as pending changes.
            dataTable.AcceptChanges(); //结束更新
        }
        #endregion
    }
}
