/*
 * Tests CommonHelper's insert methods and OracleHelper against the databases from Support.Exchange
 * and Support.Storage. Each packet test fills a receive packet, encodes it with ResetSize and
 * parses the bytes back, so the insert gets what a store would send. It then reads the stored row
 * by this instance's unique service-area code. Numeric columns come back as decimal and dates as
 * DateTime, so expected values are written as 12m or new DateTime. The OracleHelper tests create a
 * table named after the code and exercise statements, transactions, DataTable updates, catalog
 * lists and schema fixing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SocketTransfer.SDK;
using Xunit;

namespace SocketTransfer.SDK.Tests
{
    /// <summary>CommonHelper 的入库与 OracleHelper，经 stubs/start.sh 启动的 Oracle 替身</summary>
    public class StorageTests
    {
        private readonly OracleHelper exchange = Support.Exchange();
        /// <summary>
        /// A fresh code per test instance keeps each test's rows apart from the rest.
        /// </summary>
        private readonly string code = Support.UniqueCode();

        public StorageTests() { Support.NewLogFolder(); }

        private static DataRow[] Rows(OracleHelper helper, string sql)
        {
            // Only the first table of the result set is used.
            return helper.ExcuteSqlGetDataSet(sql).Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        private DataRow Row(string table)
        {
            // Single fails the test when the code matches no row or more than one.
            return Rows(exchange, "SELECT * FROM HIGHWAY_EXCHANGE." + table + " WHERE SERVERPARTCODE = '" + code + "'").Single();
        }

        /// <summary>门店传输工具发来的包：先写入字段，再按收到的字节重新解析</summary>
        private T Received<T>(T packet, Action<T> fill) where T : SocketReceive
        {
            // The header is set before fill, so a test can override it. The result is parsed from
            // the encoded bytes, and the insert sees only what survives the encoding.
            packet.SERVERPARTCODE = code;
            packet.SHOPCODE = "101";
            packet.MACHINECODE = "01";
            packet.TRANSFER_ID = 31;
            fill(packet);
            return (T)Activator.CreateInstance(typeof(T), packet.ResetSize());
        }

        private EndAccountReceive EndAccount(string endDate)
        {
            return Received(new EndAccountReceive(), p =>
            {
                p.ENDPERSONCODE = "8001"; p.TICKETCOUNT = 12; p.TOTALSELLAMOUNT = 356.5; p.CASH = 300; p.FLAG = 1;
                p.ENDACCOUNT_STARTDATE = "2026/12/10 08:00:00"; p.ENDACCOUNT_DATE = endDate;
            });
        }

        [Fact]
        public void InsertEndAccountStoresThePacketOnce()
        {
            // Two packets differ only in end time; the row must keep the first end time, so the
            // second call returns true without storing a second row.
            Assert.True(CommonHelper.InsertEndAccount(EndAccount("2026/12/10 20:00:00")));
            Assert.True(CommonHelper.InsertEndAccount(EndAccount("2026/12/10 21:00:00")));

            DataRow row = Row("T_ENDACCOUNT_EX");
            Assert.Equal(new object[] { "101", "8001", 12m, 356.5m, 300m, 1m, 31m, new DateTime(2026, 12, 10, 20, 0, 0) },
                new[] { row["SHOPCODE"], row["ENDPERSONCODE"], row["TICKETCOUNT"], row["TOTALSELLAMOUNT"], row["CASH"], row["FLAG"], row["TRANSFER_ID"], row["ENDACCOUNT_DATE"] });
            // The row's id is not taken from the packet but supplied at insert time.
            Assert.IsType<decimal>(row["ENDACCOUNT_EX_ID"]);
        }

        [Fact]
        public void DatabaseErrorGivesFalseALogLineAndTheRawPacket()
        {
            // An unparseable end date makes the insert return false, log with the method name and
            // store nothing. The raw packet goes to an EndAccountListen file under ErrorData,
            // which is read with Encoding.Default.
            Assert.False(CommonHelper.InsertEndAccount(EndAccount("not a date")));

            Assert.Contains("(InsertEndAccount)", Support.ReceiveLog());
            Assert.Empty(Rows(exchange, "SELECT 1 FROM HIGHWAY_EXCHANGE.T_ENDACCOUNT_EX WHERE SERVERPARTCODE = '" + code + "'"));
            string errorData = Path.Combine(Application.StartupPath, "ErrorData");
            Assert.Contains(Directory.GetFiles(errorData, "EndAccountListen*.log"),
                f => File.ReadAllText(f, Encoding.Default).Contains(code + "101"));
        }

        [Fact]
        public void InsertSellDataStoresThePacket()
        {
            Assert.True(CommonHelper.InsertSellData(Received(new Transfer_SellDataReceive(), p =>
            {
                p.SELLDATA_DATE = "2026/12/10 09:15:00"; p.TICKETCODE = "TK01"; p.WORKERCODE = "W1";
                // Chinese text in the data group must survive GBK encoding and storage.
                p.SELLCOUNT = 2; p.FACTAMOUNT = 7.5; p.TRANSFER_FIRSTDATAS = "可乐^2^7.5";
            })));

            DataRow row = Row("T_TRANSFER_SELLDATA");
            Assert.Equal(new object[] { "TK01", "W1", 2m, 7.5m, "可乐^2^7.5", new DateTime(2026, 12, 10, 9, 15, 0) },
                new[] { row["TICKETCODE"], row["WORKERCODE"], row["SELLCOUNT"], row["FACTAMOUNT"], row["TRANSFER_FIRSTDATAS"], row["SELLDATA_DATE"] });
        }

        [Fact]
        public void InsertCommoditySaleStoresThePacket()
        {
            Assert.True(CommonHelper.InsertCommoditySale(Received(new CommoditySaleReceive(), p =>
            {
                p.COMMODITYSALE_ID = 4; p.STARTDATE = "2026/12/10 00:00:00"; p.ENDDATE = "2026/12/10 23:59:59";
                p.COMMODITY_CODE = "C01"; p.COMMODITY_NAME = "矿泉水"; p.TOTALCOUNT = 3; p.TOTALSELLAMOUNT = 6;
            })));

            DataRow row = Row("T_COMMODITYSALE_TS");
            Assert.Equal(new object[] { 4m, "C01", "矿泉水", 3m, 6m }, new[] { row["COMMODITYSALE_ID"], row["COMMODITY_CODE"], row["COMMODITY_NAME"], row["TOTALCOUNT"], row["TOTALSELLAMOUNT"] });
        }

        [Fact]
        public void InsertTransfer_SaleNeedsTheFifteenthGroup()
        {
            // Only groups 1 and 9 are set here; without group 15 the insert returns false and
            // writes no row.
            Action<Transfer_SaleReceive> groups = p =>
            {
                p.STARTDATE = "2026/12/10 00:00:00"; p.ENDDATE = "2026/12/10 23:59:59"; p.TRANSFER_FIRSTDATAS = "1"; p.TRANSFER_NINTHTDATAS = "9";
            };
            Assert.False(CommonHelper.InsertTransfer_Sale(Received(new Transfer_SaleReceive(), groups)));
            Assert.Empty(Rows(exchange, "SELECT 1 FROM HIGHWAY_EXCHANGE.T_TRANSFER_SALE WHERE SERVERPARTCODE = '" + code + "'"));

            // Adding the delegates makes the second packet get the same fields plus group 15, and
            // all three groups are stored.
            Assert.True(CommonHelper.InsertTransfer_Sale(Received(new Transfer_SaleReceive(), groups + (p => p.TRANSFER_FIFTEENTHDATAS = "15"))));
            DataRow row = Row("T_TRANSFER_SALE");
            Assert.Equal(new object[] { "1", "9", "15" }, new[] { row["TRANSFER_FIRSTDATAS"], row["TRANSFER_NINTHTDATAS"], row["TRANSFER_FIFTEENTHDATAS"] });
        }

        [Fact]
        public void InsertDataCollectionStoresThePacket()
        {
            Assert.True(CommonHelper.InsertDataCollection(Received(new DataCollectionReceive(), p =>
            {
                p.MACADDRESS = "00-11-22-33-44-55"; p.MACHINENAME = "收银一"; p.DATACOLLECTION_TYPE = 2;
                p.DATACOLLECTION_DATE = "2026/12/10 10:00:00"; p.TOTAL_COUNT = 5; p.TICKET_INFO = "单笔";
            })));

            DataRow row = Row("T_DATACOLLECTION");
            // DATACOLLECTION_ID is stored as 31, the packet's TRANSFER_ID, since the packet's own
            // DATACOLLECTION_ID is never set.
            Assert.Equal(new object[] { 31m, "00-11-22-33-44-55", "收银一", 2m, 5m, "单笔" },
                new[] { row["DATACOLLECTION_ID"], row["MACADDRESS"], row["MACHINENAME"], row["DATACOLLECTION_TYPE"], row["TOTAL_COUNT"], row["TICKET_INFO"] });
        }

        [Fact]
        public void WeChatPushesAreStoredInHighwayStorage()
        {
            // WeChat pushes are stored in HIGHWAY_STORAGE and are read back through a second
            // helper.
            OracleHelper storage = Support.Storage();
            // The id comes from the clock and stays below 100000000, so it varies between runs.
            int id = (int)(DateTime.Now.Ticks % 100000000);
            Assert.True(CommonHelper.InsertWeChatPushDetail(new WeChatPushDetailReceive(new WeChatPushDetailReceive
            {
                PROVINCE_CODE = "340000", GROUP_TYPE = 1, ReceiveType = 4, WECHATPUSHDETAIL_ID = id, USER_NAME = "张三",
                STATISTICS_DATE = "2026/12/10 00:00:00", CURRENT_TOTALPRICE = 1024.5, SERVERPART_REVENUE = "合肥^100"
            }.ResetSize())));
            Assert.True(CommonHelper.InsertWeChatPushSale(new WeChatPushSaleReceive(new WeChatPushSaleReceive
            {
                PROVINCE_CODE = "340000", GROUP_TYPE = 1, ReceiveType = 5, WECHATPUSHSALES_ID = id, WECHATPUSHDETAIL_ID = id, DATA_TYPE = 2, FIRST_RANK = "可乐"
            }.ResetSize())));

            DataRow detail = Rows(storage, "SELECT * FROM HIGHWAY_STORAGE.T_WECHATPUSHDETAIL WHERE WECHATPUSHDETAIL_ID = " + id).Single();
            Assert.Equal(new object[] { "张三", 1024.5m, "合肥^100" }, new[] { detail["USER_NAME"], detail["CURRENT_TOTALPRICE"], detail["SERVERPART_REVENUE"] });
            DataRow sale = Rows(storage, "SELECT * FROM HIGHWAY_STORAGE.T_WECHATPUSHSALES WHERE WECHATPUSHSALES_ID = " + id).Single();
            Assert.Equal(new object[] { 2m, "可乐" }, new[] { sale["DATA_TYPE"], sale["FIRST_RANK"] });
        }

        [Fact]
        public void InsertTransferToolInsertsThenUpdatesTheServiceAreaRow()
        {
            // The second call for the same code must update the one row, leaving the second
            // packet's name, date and description.
            Assert.True(CommonHelper.InsertTransferTool(Received(new TransferTool(), p => { p.SERVERPART_NAME = "旧名"; p.TRANSFERTOOL_DATE = "2026/12/10 08:00:00"; })));
            Assert.True(CommonHelper.InsertTransferTool(Received(new TransferTool(), p => { p.SERVERPART_NAME = "新名"; p.TRANSFERTOOL_DATE = "2026/12/11 08:00:00"; p.TRANSFERTOOL_DESC = "v2"; })));

            DataRow row = Row("T_TRANSFERTOOL");
            Assert.Equal(new object[] { "新名", new DateTime(2026, 12, 11, 8, 0, 0), "v2" }, new[] { row["SERVERPART_NAME"], row["TRANSFERTOOL_DATE"], row["TRANSFERTOOL_DESC"] });
        }

        [Fact]
        public void TableAndSequenceExistsCreateWhatIsMissing()
        {
            string table = "T_" + code, sequence = "SEQ_" + code;
            string create = "CREATE TABLE HIGHWAY_EXCHANGE." + table + " (ID NUMERIC)";

            // Each check runs twice: the first call creates the missing object, and the second
            // must not fail on the one that exists. The table stays empty and the sequence starts
            // at 1.
            CommonHelper.TableExists(exchange, "HIGHWAY_EXCHANGE", table, create);
            CommonHelper.TableExists(exchange, "HIGHWAY_EXCHANGE", table, create);
            CommonHelper.SequenceExists(exchange, "HIGHWAY_EXCHANGE", sequence);
            CommonHelper.SequenceExists(exchange, "HIGHWAY_EXCHANGE", sequence);

            Assert.Equal(0m, exchange.ExcuteSqlBackData("SELECT COUNT(*) FROM HIGHWAY_EXCHANGE." + table));
            Assert.Equal(1m, exchange.ExcuteSqlBackData("SELECT HIGHWAY_EXCHANGE." + sequence + ".NEXTVAL FROM DUAL"));
        }

        private string NewTable()
        {
            string table = "HIGHWAY_EXCHANGE.T_" + code;
            // ID is a primary key, so reusing an id makes the statement fail; the transaction test
            // depends on this.
            exchange.ExcuteSql("CREATE TABLE " + table + " (ID NUMERIC PRIMARY KEY, NAME VARCHAR(20), PARENT_ID NUMERIC)");
            return table;
        }

        private string Names(string table)
        {
            // Names in ID order, joined by commas, such as "a,b".
            return string.Join(",", Rows(exchange, "SELECT NAME FROM " + table + " ORDER BY ID").Select(r => r["NAME"]));
        }

        [Fact]
        public void OracleHelperConnectsWithEachConstructorAndRunsSql()
        {
            // The descriptor names port 1521, and every constructor form must connect.
            string descriptor = exchange.ConnString;
            Assert.Contains("(PORT = 1521)", descriptor);
            new OracleHelper(descriptor).TestConn();
            new OracleHelper { ConnString = descriptor }.TestConn();
            // With "wrong" in place of "highway" in the four-argument form, TestConn must throw.
            new OracleHelper("127.0.0.1", "orcl", "HIGHWAY_EXCHANGE", "highway", "1521").TestConn();
            Assert.Throws<Exception>(() => new OracleHelper("127.0.0.1", "orcl", "HIGHWAY_EXCHANGE", "wrong").TestConn());

            string table = NewTable();
            // ExcuteSql returns the affected row count, 2 for the two-row insert.
            Assert.Equal(2, exchange.ExcuteSql("INSERT INTO " + table + " (ID, NAME) SELECT 1, 'a' FROM DUAL UNION ALL SELECT 2, 'b' FROM DUAL"));
            Assert.Equal("b", exchange.ExcuteSqlBackData("SELECT NAME FROM " + table + " WHERE ID = 2"));
            // A string column comes back as string and a number as decimal.
            Assert.Equal(2m, exchange.ExcuteSqlBackData("SELECT MAX(ID) FROM " + table));
            // The second argument names the DataTable; columns keep query order and SYSDATE
            // becomes DateTime.
            DataSet set = exchange.ExcuteSqlGetDataSet("SELECT ID, NAME, SYSDATE AS NOW FROM " + table + " ORDER BY ID", "T");
            Assert.Equal(new[] { "ID", "NAME", "NOW" }, set.Tables["T"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(typeof(DateTime), set.Tables["T"].Columns["NOW"].DataType);
            // Database errors surface as Exception, with the missing table's code 42P01 at the
            // start of the message.
            Assert.StartsWith("42P01", Assert.Throws<Exception>(() => exchange.ExcuteSql("DELETE FROM HIGHWAY_EXCHANGE.T_NONE")).Message);

            using (OracleConnection conn = new OracleConnection(descriptor))
            {
                // GetConn opens the connection passed in and returns it, and CloseConn closes it
                // again.
                Assert.Equal(ConnectionState.Open, exchange.GetConn(conn).State);
                exchange.CloseConn(conn);
                Assert.Equal(ConnectionState.Closed, conn.State);
            }
        }

        [Fact]
        public void ExecuteSqlTranCommitsAllOrNothing()
        {
            string table = NewTable();
            exchange.ExecuteSqlTran(new[] { "INSERT INTO " + table + " (ID, NAME) VALUES (1, 'a')" });
            // A blank statement in the list is accepted alongside the insert.
            exchange.ExecuteSqlTran(new List<string> { "INSERT INTO " + table + " (ID, NAME) VALUES (2, 'b')", "" });

            // Duplicate id 1 rolls back row 3. In the List form, setting every ID to 2 breaks the
            // key and rolls back row 4.
            Assert.Throws<Exception>(() => exchange.ExecuteSqlTran(new[] { "INSERT INTO " + table + " (ID, NAME) VALUES (3, 'c')", "INSERT INTO " + table + " (ID) VALUES (1)" }));
            Assert.Throws<Exception>(() => exchange.ExecuteSqlTran(new List<string> { "INSERT INTO " + table + " (ID, NAME) VALUES (4, 'd')", "UPDATE " + table + " SET ID = 2" }));

            // Only the first two transactions remain.
            Assert.Equal("a,b", Names(table));
        }

        [Fact]
        public void UpdateDataTableStoresChangedTables()
        {
            string table = NewTable();
            exchange.ExcuteSql("INSERT INTO " + table + " (ID, NAME) VALUES (1, 'a')");
            DataTable rows = exchange.ExcuteSqlGetDataSet("SELECT ID, NAME, PARENT_ID FROM " + table).Tables[0];
            rows.Rows[0]["NAME"] = "changed";
            rows.Rows.Add(2m, "added");

            // UpdateDataTable writes back both the changed row and the added row for the given
            // select.
            exchange.UpdateDataTable(rows, "SELECT ID, NAME, PARENT_ID FROM " + table);
            Assert.Equal("changed,added", Names(table));

            DataTable parent = new DataTable(), child = new DataTable();
            foreach (DataTable t in new[] { parent, child })
            {
                t.Columns.Add("ID", typeof(decimal));
                t.Columns.Add("NAME", typeof(string));
                t.Columns.Add("PARENT_ID", typeof(decimal));
            }
            parent.Rows.Add(10m, "parent", 10m);
            child.Rows.Add(11m, "child", 10m);
            // The two-table form takes one select per table and the linking column PARENT_ID, and
            // it stores both rows.
            exchange.UpdateDataTable(parent, child, new[] { "SELECT ID, NAME, PARENT_ID FROM " + table, "SELECT ID, NAME, PARENT_ID FROM " + table }, "PARENT_ID");
            Assert.Equal("changed,added,parent,child", Names(table));
        }

        [Fact]
        public void TablesViewsAndCommentsAreListed()
        {
            // The first two lists are compared after ToUpper, while the third must match the name
            // exactly.
            Assert.Contains(exchange.GetTableName().Rows.Cast<DataRow>(), r => r["table_name"].ToString().ToUpper() == "T_ENDACCOUNT_EX");
            Assert.Contains(exchange.GetViewName().Rows.Cast<DataRow>(), r => r["table_name"].ToString().ToUpper() == "DBA_TABLES");
            Assert.Contains(exchange.GetTableName_Old().Rows.Cast<DataRow>(), r => (string)r["TABLE_NAME"] == "T_ENDACCOUNT_EX");
        }

        [Fact]
        public void SchemaFixTakesTheDatabaseTypesAndGuessesTheKey()
        {
            DataTable columns = new DataTable();
            foreach (string name in new[] { "Column_Name", "Column_DataType", "Column_DefaultValue", "Column_IsNullable", "Column_IsKey", "Column_Comment" })
            {
                columns.Columns.Add(name);
            }
            // The flags are spelled several ways (no, Y, yes, n, empty, false), and the default is
            // wrapped in quotes and spaces.
            columns.Rows.Add("ENDACCOUNT_ID", "System.String", " \"0\" ", "no", "n", "");
            columns.Rows.Add("TICKETCOUNT", "System.String", "", "Y", "", "客单数");
            columns.Rows.Add("CASH", "System.Double", "", "yes", "false", "");

            // ENDACCOUNT_ID and TICKETCOUNT turn from System.String to System.Decimal while CASH
            // stays System.Double. Defaults lose quotes and spaces, the flags become True or
            // False, ENDACCOUNT_ID becomes the key despite "n", and an empty comment is replaced
            // by the column name.
            exchange.DBTable_GetSchemaFixDataType(columns, "T_ENDACCOUNT");

            Assert.Equal(new object[] { "System.Decimal", "0", "False", "True", "ENDACCOUNT_ID" }, columns.Rows[0].ItemArray.Skip(1).Take(5));
            Assert.Equal(new object[] { "System.Decimal", "True", "客单数" }, new[] { columns.Rows[1][1], columns.Rows[1][3], columns.Rows[1][5] });
            Assert.Equal(new object[] { "System.Double", "True", "False", "CASH" }, new[] { columns.Rows[2][1], columns.Rows[2][3], columns.Rows[2][4], columns.Rows[2][5] });
            // The rows stay Unchanged, so the fixes count as accepted values of the table.
            Assert.Equal(DataRowState.Unchanged, columns.Rows[0].RowState);
            // A table name containing a semicolon is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => exchange.DBTable_GetSchemaFixDataType(columns, "T_ENDACCOUNT; DROP TABLE X"));
        }
    }
}
