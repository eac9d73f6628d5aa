/*
 * Takes records that arrive already parsed and writes each one into Oracle tables. It also has
 * helpers for local processes, HTTP calls, schema checks, argument checks and reachability probes.
 * Each Insert method builds an OracleHelper from a comma-separated app setting and runs a SELECT 1
 * on the record's key. It inserts only when that query returns no rows, and it returns true both
 * for a new row and for a key that is already stored. On failure it logs through LogHelper, writes
 * the record's raw source bytes to a timestamped file under ErrorData, and returns false.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Configuration;


namespace SocketTransfer.SDK
{
    /// <summary>
    /// 公共处理
    /// </summary>
    public class CommonHelper
    {
        #region 获取传输类型
        /// <summary>
        /// 获取传输类型
        /// </summary>
        /// <param name="_ReceiveType">传输类型编号</param>
        /// <returns></returns>
        public static string GetSendType(int _ReceiveType)
        {
            // Maps a transfer type number to its name by exact match. For example, 3 gives
            // "Transfer_Sale" and 6 gives "DataCollection".
            switch (_ReceiveType)
            {
                case 0:
                    return "EndAccount";
                case 1:
                    return "SellData";
                case 2:
                    return "CommoditySale";
                case 3:
                    return "Transfer_Sale";
                case 4:
                    return "WeChatPushDetail";
                case 5:
                    return "WeChatPushSale";
                case 6:
                    return "DataCollection";
                // Any number outside 0 to 6, including negatives, yields an empty string rather
                // than an exception. Callers must treat an empty result as an unknown type.
                default:
                    return "";
            }
        }

        #endregion

        #region 数据库连接字符串
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        protected static string _OracleConnStrWeChat = ConfigurationManager.AppSettings["OracleConnStrWeChat"].ToString();

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        protected static string _OracleConnStr = ConfigurationManager.AppSettings["OracleConnStr"].ToString();  

        #endregion

        #region SQL字符串转义
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="_Value">要放入引号内的值</param>
        /// <returns>转义后的文本</returns>
        private static string ToSqlText(object _Value)
        {
            // A null value becomes an empty string. Otherwise every single quote is doubled, so
            // the text stays inside the quotes of an SQL literal. For example, A'B becomes A''B,
            // which Oracle reads back as A'B. Only quotes are changed, so the result is meant for
            // values placed between quotes, not for numbers or identifiers.
            return _Value == null ? "" : _Value.ToString().Replace("'", "''");
        }
        #endregion

        #region 插入管理中心传递数据

        #region 传输日结
        /// <summary>
        /// 插入日结
        /// </summary>
        /// <param name="_EndAccountReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertEndAccount(EndAccountReceive _EndAccountReceive)
        {
            OracleHelper _OracleHelper;

            // The outer try covers the setting split, building the connection and the duplicate
            // query. If the setting has fewer than four comma-separated parts, indexing the Split
            // result throws and control lands in the outer catch, which logs and dumps the record.
            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                 CommonHelper._OracleConnStr.Split(',')[1],
                                                 CommonHelper._OracleConnStr.Split(',')[2],
                                                 CommonHelper._OracleConnStr.Split(',')[3]);
                // This is the idempotence check. A row with the same SERVERPARTCODE and
                // TRANSFER_ID means the record is already stored, so it is not inserted twice.
                // TRANSFER_ID is concatenated without quotes, so it enters the SQL as a numeric
                // literal, while SERVERPARTCODE is quoted and escaped.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_ENDACCOUNT_EX WHERE SERVERPARTCODE = '" + ToSqlText(_EndAccountReceive.SERVERPARTCODE) + "' AND TRANSFER_ID = " + _EndAccountReceive.TRANSFER_ID + "", "T_ENDACCOUNT").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // The row id comes from the HIGHWAY_EXCHANGE.SEQ_ENDACCOUNT_EX sequence,
                        // not from the payload. Both dates pass through TO_DATE with the mask
                        // YYYY/MM/DD HH24:MI:SS, so the strings must be year/month/day with a
                        // 24-hour time. Otherwise Oracle rejects the statement and the catch below
                        // runs. The counts and amounts are spliced in unquoted as numbers.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_ENDACCOUNT_EX (\r\n                                ENDACCOUNT_EX_ID,ENDACCOUNT_STARTDATE,ENDACCOUNT_DATE,SERVERPARTCODE,SHOPCODE,MACHINECODE,\r\n                                ENDPERSONCODE,TICKETCOUNT,TOTALCOUNT,TOTALSELLAMOUNT,TOTALOFFAMOUNT,CASH,CREDITCARD,\r\n                                TICKETBILL,VIPPERSON,COSTBILL,OTHERPAY,CASHPAY,FLAG,TRANSFER_ID)\r\n                            VALUES (HIGHWAY_EXCHANGE.SEQ_ENDACCOUNT_EX.NEXTVAL,TO_DATE('" + ToSqlText(_EndAccountReceive.ENDACCOUNT_STARTDATE) + "','YYYY/MM/DD HH24:MI:SS'),TO_DATE('" + ToSqlText(_EndAccountReceive.ENDACCOUNT_DATE) + "','YYYY/MM/DD HH24:MI:SS'),'" + ToSqlText(_EndAccountReceive.SERVERPARTCODE) + "','" + ToSqlText(_EndAccountReceive.SHOPCODE) + "','" + ToSqlText(_EndAccountReceive.MACHINECODE) + "','" + ToSqlText(_EndAccountReceive.ENDPERSONCODE) + "'," + _EndAccountReceive.TICKETCOUNT + "," + _EndAccountReceive.TOTALCOUNT + "," + _EndAccountReceive.TOTALSELLAMOUNT + "," + _EndAccountReceive.TOTALOFFAMOUNT + "," + _EndAccountReceive.CASH + "," + _EndAccountReceive.CREDITCARD + "," + _EndAccountReceive.TICKETBILL + "," + _EndAccountReceive.VIPPERSON + "," + _EndAccountReceive.COSTBILL + "," + _EndAccountReceive.OTHERPAY + "," + _EndAccountReceive.CASHPAY + "," + _EndAccountReceive.FLAG + "," + _EndAccountReceive.TRANSFER_ID + ")");

                        // True means the row was written now. The else branch further down also
                        // returns true when the row already existed, so callers cannot tell the
                        // two cases apart.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Only a failed INSERT reaches this catch. The method name in brackets
                        // prefixes the message, so a log line shows which record type failed.
                        LogHelper.WriteReceiveLog("(InsertEndAccount)" + ex.Message);

                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // The file name is a per-type prefix plus the current time to the second,
                        // for example ending in 140509.log for a failure at 14:05:09. Two failures
                        // within the same second therefore share one file.
                        string strFileName = filePath + "//EndAccountListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        // The ErrorData folder under the application directory is created on first
                        // use. Later failures reuse it.
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        // Encoding.Default is the system's active code page on .NET Framework. The
                        // dump is written in that encoding whatever encoding the record arrived
                        // in.
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        // OpenOrCreate keeps an existing file but starts writing at position zero.
                        // Seeking to the end makes a second failure in the same second append
                        // after the first dump instead of overwriting it.
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        // Writes the received bytes, decoded with the record's own Encoding,
                        // rather than the SQL text. The file therefore holds the message as it
                        // arrived. NUL characters at both ends are trimmed, so zero padding around
                        // the payload does not reach the file.
                        m_streamWriter.WriteLine("{0}", _EndAccountReceive.Encoding.GetString(_EndAccountReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        // Closing the writer also closes the underlying FileStream, so the
                        // fs.Close call that follows has no further effect.
                        m_streamWriter.Close();
                        fs.Close();

                        // False tells the caller the record was not stored. If writing the dump
                        // throws instead, that exception leaves this catch and reaches the outer
                        // catch, which logs and tries the dump again.
                        return false;
                    }
                }
                else
                {
                    // A duplicate key counts as success, so a record delivered a second time gets
                    // the same answer as the first time.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Reached when the setting split, the connection, the duplicate query or the inner
                // catch throws. An exception raised while writing this second dump is not handled
                // in this method and propagates to the caller.
                LogHelper.WriteReceiveLog("(InsertEndAccount)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//EndAccountListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _EndAccountReceive.Encoding.GetString(_EndAccountReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输销售数据
        /// <summary>
        /// 插入销售数据
        /// </summary>
        /// <param name="_Transfer_SellDataReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertSellData(Transfer_SellDataReceive _Transfer_SellDataReceive)
        {
            OracleHelper _OracleHelper;

            // Same two-level structure as InsertEndAccount. The inner catch handles a failed
            // INSERT, and the outer catch handles everything before it or a failure inside the
            // inner catch.
            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                 CommonHelper._OracleConnStr.Split(',')[1],
                                                 CommonHelper._OracleConnStr.Split(',')[2],
                                                 CommonHelper._OracleConnStr.Split(',')[3]);
                // The duplicate rule is keyed on SERVERPARTCODE and TRANSFER_ID in
                // T_TRANSFER_SELLDATA. A match skips the insert and returns true.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_TRANSFER_SELLDATA WHERE SERVERPARTCODE = '" + ToSqlText(_Transfer_SellDataReceive.SERVERPARTCODE) + "' AND TRANSFER_ID = " + _Transfer_SellDataReceive.TRANSFER_ID + "", "T_TRANSFER_SELLDATA").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // TRANSFER_ID from the payload is stored directly in the TRANSFER_ID
                        // column, and no sequence is used. SELLCOUNT, OFFPRICE and FACTAMOUNT go
                        // in unquoted as numbers. The five TRANSFER_*DATAS values are quoted text
                        // escaped by ToSqlText, and SELLDATA_DATE must fit the TO_DATE mask.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_TRANSFER_SELLDATA (\r\n                                TRANSFER_ID,SELLDATA_DATE,SERVERPARTCODE,SHOPCODE,MACHINECODE,TICKETCODE,\r\n                                WORKERCODE,SELLCOUNT,OFFPRICE,FACTAMOUNT,TRANSFER_FIRSTDATAS,TRANSFER_SECONDDATAS,\r\n                                TRANSFER_THIRDDATAS,TRANSFER_FORTHDATAS,TRANSFER_FIFTHDATAS)\r\n                            VALUES (" + _Transfer_SellDataReceive.TRANSFER_ID + ",TO_DATE('" + ToSqlText(_Transfer_SellDataReceive.SELLDATA_DATE) + "','YYYY/MM/DD HH24:MI:SS'),'" + ToSqlText(_Transfer_SellDataReceive.SERVERPARTCODE) + "','" + ToSqlText(_Transfer_SellDataReceive.SHOPCODE) + "','" + ToSqlText(_Transfer_SellDataReceive.MACHINECODE) + "','" + ToSqlText(_Transfer_SellDataReceive.TICKETCODE) + "','" + ToSqlText(_Transfer_SellDataReceive.WORKERCODE) + "'," + _Transfer_SellDataReceive.SELLCOUNT + "," + _Transfer_SellDataReceive.OFFPRICE + "," + _Transfer_SellDataReceive.FACTAMOUNT + ",'" + ToSqlText(_Transfer_SellDataReceive.TRANSFER_FIRSTDATAS) + "','" + ToSqlText(_Transfer_SellDataReceive.TRANSFER_SECONDDATAS) + "','" + ToSqlText(_Transfer_SellDataReceive.TRANSFER_THIRDDATAS) + "','" + ToSqlText(_Transfer_SellDataReceive.TRANSFER_FORTHDATAS) + "','" + ToSqlText(_Transfer_SellDataReceive.TRANSFER_FIFTHDATAS) + "')");
                       
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertSellData)" + ex.Message);


                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // The SellDataListen prefix keeps these dumps apart from other record
                        // types that fail in the same second.
                        string strFileName = filePath + "//SellDataListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _Transfer_SellDataReceive.Encoding.GetString(_Transfer_SellDataReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // Already stored under this key, so nothing is inserted and the result is
                    // true.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Outer failure path with the same dump as the inner catch. If both run within one
                // second they append to the same file, one after the other.
                LogHelper.WriteReceiveLog("(InsertSellData)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//SellDataListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _Transfer_SellDataReceive.Encoding.GetString(_Transfer_SellDataReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输商品销售
        /// <summary>
        /// 插入商品销售
        /// </summary>
        /// <param name="_CommoditySaleReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertCommoditySale(CommoditySaleReceive _CommoditySaleReceive)
        {
            OracleHelper _OracleHelper;

            // The connection again comes from the main setting, _OracleConnStr, split into four
            // parts for OracleHelper.
            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                 CommonHelper._OracleConnStr.Split(',')[1],
                                                 CommonHelper._OracleConnStr.Split(',')[2],
                                                 CommonHelper._OracleConnStr.Split(',')[3]);
                // The DataTable name passed here, T_COMMODITYSALE, is not the queried table
                // T_COMMODITYSALE_TS. This method reads only Tables[0] and its row count.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_COMMODITYSALE_TS WHERE SERVERPARTCODE = '" + ToSqlText(_CommoditySaleReceive.SERVERPARTCODE) + "' AND TRANSFER_ID = " + _CommoditySaleReceive.TRANSFER_ID + "", "T_COMMODITYSALE").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // COMMODITYSALE_ID comes from the payload rather than a sequence, and the
                        // duplicate check does not look at it. A new TRANSFER_ID carrying an
                        // already used COMMODITYSALE_ID goes straight to the insert, and the
                        // database's response decides the result. The commodity type, code and
                        // name are quoted text, and the totals and FLAG are numbers.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYSALE_TS (COMMODITYSALE_ID,\r\n                                STARTDATE,ENDDATE,SERVERPARTCODE,SHOPCODE,COMMODITY_TYPE,COMMODITY_CODE,COMMODITY_NAME,\r\n                                TICKETCOUNT,TOTALCOUNT,TOTALSELLAMOUNT,TOTALOFFAMOUNT,FLAG,TRANSFER_ID)\r\n                            VALUES (" + _CommoditySaleReceive.COMMODITYSALE_ID + ",TO_DATE('" + ToSqlText(_CommoditySaleReceive.STARTDATE) + "','YYYY/MM/DD HH24:MI:SS'),TO_DATE('" + ToSqlText(_CommoditySaleReceive.ENDDATE) + "','YYYY/MM/DD HH24:MI:SS'),'" + ToSqlText(_CommoditySaleReceive.SERVERPARTCODE) + "','" + ToSqlText(_CommoditySaleReceive.SHOPCODE) + "','" + ToSqlText(_CommoditySaleReceive.COMMODITY_TYPE) + "','" + ToSqlText(_CommoditySaleReceive.COMMODITY_CODE) + "','" + ToSqlText(_CommoditySaleReceive.COMMODITY_NAME) + "'," + _CommoditySaleReceive.TICKETCOUNT + "," + _CommoditySaleReceive.TOTALCOUNT + "," + _CommoditySaleReceive.TOTALSELLAMOUNT + "," + _CommoditySaleReceive.TOTALOFFAMOUNT + "," + _CommoditySaleReceive.FLAG + "," + _CommoditySaleReceive.TRANSFER_ID + ")");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertCommoditySale)" + ex.Message);
                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // Dumps for this method use the CommoditySaleListen prefix.
                        string strFileName = filePath + "//CommoditySaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _CommoditySaleReceive.Encoding.GetString(_CommoditySaleReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // The key already exists, so the method returns true without inserting.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Same outer failure path as the other inserts. It logs, writes the raw source to
                // ErrorData and returns false.
                LogHelper.WriteReceiveLog("(InsertCommoditySale)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//CommoditySaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _CommoditySaleReceive.Encoding.GetString(_CommoditySaleReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输车流量数据
        /// <summary>
        /// 插入车流量数据
        /// </summary>
        /// <param name="_Transfer_SaleReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertTransfer_Sale(Transfer_SaleReceive _Transfer_SaleReceive)
        {
            OracleHelper _OracleHelper;

            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                 CommonHelper._OracleConnStr.Split(',')[1],
                                                 CommonHelper._OracleConnStr.Split(',')[2],
                                                 CommonHelper._OracleConnStr.Split(',')[3]);
                // An insert needs two conditions: no row with this SERVERPARTCODE and TRANSFER_ID,
                // and a non-empty TRANSFER_FIFTEENTHDATAS. The duplicate query is evaluated first,
                // so it runs even for records that then fail the second test.
                if ((_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_TRANSFER_SALE WHERE SERVERPARTCODE = '" + ToSqlText(_Transfer_SaleReceive.SERVERPARTCODE) + "' AND TRANSFER_ID = " + _Transfer_SaleReceive.TRANSFER_ID + "", "T_TRANSFER_SALE").Tables[0].Rows.Count == 0) && (!string.IsNullOrEmpty(_Transfer_SaleReceive.TRANSFER_FIFTEENTHDATAS)))
                {
                    try
                    {
                        // Apart from the numeric TRANSFER_ID and the two TO_DATE values, every
                        // value is quoted text escaped by ToSqlText. The fifteen TRANSFER_*DATAS
                        // columns are written in the same order as they are listed.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_TRANSFER_SALE (TRANSFER_ID,STARTDATE,ENDDATE,\r\n                                SERVERPARTCODE,SHOPCODE,TRANSFER_FIRSTDATAS,TRANSFER_SECONDDATAS,TRANSFER_THIRDDATAS,\r\n                                TRANSFER_FORTHDATAS,TRANSFER_FIFTHDATAS,TRANSFER_SIXTHDATAS,TRANSFER_SEVENTHDATAS,\r\n                                TRANSFER_EIGHTHDATAS,TRANSFER_NINTHTDATAS,TRANSFER_TENTHDATAS,TRANSFER_ELEVENTHDATAS,\r\n                                TRANSFER_TWELFTHDATAS,TRANSFER_THIRTEENTHDATAS,TRANSFER_FOURTEENTHDATAS,TRANSFER_FIFTEENTHDATAS)\r\n                            VALUES (" + _Transfer_SaleReceive.TRANSFER_ID + ",TO_DATE('" + ToSqlText(_Transfer_SaleReceive.STARTDATE) + "','YYYY/MM/DD HH24:MI:SS'),TO_DATE('" + ToSqlText(_Transfer_SaleReceive.ENDDATE) + "','YYYY/MM/DD HH24:MI:SS'),'" + ToSqlText(_Transfer_SaleReceive.SERVERPARTCODE) + "','" + ToSqlText(_Transfer_SaleReceive.SHOPCODE) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_FIRSTDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_SECONDDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_THIRDDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_FORTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_FIFTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_SIXTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_SEVENTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_EIGHTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_NINTHTDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_TENTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_ELEVENTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_TWELFTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_THIRTEENTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_FOURTEENTHDATAS) + "','" + ToSqlText(_Transfer_SaleReceive.TRANSFER_FIFTEENTHDATAS) + "')");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertTransfer_Sale)" + ex.Message);
                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // Dumps for this method use the Transfer_SaleListen prefix.
                        string strFileName = filePath + "//Transfer_SaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _Transfer_SaleReceive.Encoding.GetString(_Transfer_SaleReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // The else branch is reached when either condition fails, so the fifteenth
                    // field is tested again to tell the cases apart. An empty field gives false,
                    // with no log and no dump. Otherwise the key was a duplicate and the result is
                    // true. A duplicate whose fifteenth field is empty also returns false.
                    if (string.IsNullOrEmpty(_Transfer_SaleReceive.TRANSFER_FIFTEENTHDATAS))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for a setting, connection or query failure, or when the inner catch
                // itself throws. The record is logged and dumped, and the result is false.
                LogHelper.WriteReceiveLog("(InsertTransfer_Sale)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//Transfer_SaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _Transfer_SaleReceive.Encoding.GetString(_Transfer_SaleReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输微信详细数据
        /// <summary>
        /// 插入微信详细数据
        /// </summary>
        /// <param name="_WeChatPushDetailReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertWeChatPushDetail(WeChatPushDetailReceive _WeChatPushDetailReceive)
        {
            OracleHelper _OracleHelper;

            // This method and InsertWeChatPushSale connect with _OracleConnStrWeChat instead of
            // the main setting. That value is split the same way and must also hold at least four
            // comma-separated parts.
            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStrWeChat.Split(',')[0],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[1],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[2],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[3]);
                // The duplicate key is PROVINCE_CODE plus WECHATPUSHDETAIL_ID in the
                // HIGHWAY_STORAGE schema, not SERVERPARTCODE plus TRANSFER_ID.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_STORAGE.T_WECHATPUSHDETAIL WHERE PROVINCE_CODE = '" + ToSqlText(_WeChatPushDetailReceive.PROVINCE_CODE) + "' AND WECHATPUSHDETAIL_ID = " + _WeChatPushDetailReceive.WECHATPUSHDETAIL_ID + "", "T_WECHATPUSHDETAIL").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // The column list and the VALUES list each hold forty-two entries in
                        // matching order, so adding or moving a column means changing both. Six
                        // values are quoted text: PROVINCE_CODE, DIRECTION_IDS, USER_NAME,
                        // PROMOTION_REVENUES, SERVERPART_REVENUE and WECHATPUSHDETAIL_DESC.
                        // STATISTICS_DATE goes through TO_DATE, and every other value is spliced
                        // in unquoted as a number.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_STORAGE.T_WECHATPUSHDETAIL (PROVINCE_CODE,\r\n                                WECHATPUSHDETAIL_ID,RTWECHATPUSH_ID,DIRECTION_IDS,GROUP_TYPE,USER_NAME,STATISTICS_DATE,\r\n                                CURRENT_TOTALPRICE,CASHPAY,DIFFERENT_PRICE_MORE,DIFFERENT_PRICE_LESS,TICKETCOUNT,\r\n                                TOTALOFFAMOUNT,MOBILEPAYMENT,COMMODITY_COUNT,PASS_COUNT,TOTAL_COUNT,HOLIDAY_REVENUE,\r\n                                HOLIDAY_TICKETCOUNT,HOLIDAY_TOTALCOUNT,HOLIDAY_DAYS,PROMOTION_REVENUES,WEEK_REVENUE,\r\n                                WEEK_AVERAGEPRICE,WEEK_YEARONYEAR,MONTH_REVENUE,MONTH_AVERAGEPRICE,MONTH_YEARONYEAR,\r\n                                YEAR_REVENUE,YEAR_AVERAGEPRICE,YEAR_YEARONYEAR,YEAR_TOTALPRICE,MARKET_REVENUE,\r\n                                RESTAURANT_REVENUE,SNACK_REVENUE,OTHER_REVENUE,COMPREHENSIVE_REVENUE,THEME_REVENUE,\r\n                                STANDARD_REVENUE,PAKINGZONE_REVENUE,SERVERPART_REVENUE,WECHATPUSHDETAIL_DESC)\r\n                            VALUES ('" + ToSqlText(_WeChatPushDetailReceive.PROVINCE_CODE) + "'," + _WeChatPushDetailReceive.WECHATPUSHDETAIL_ID + "," + _WeChatPushDetailReceive.RTWECHATPUSH_ID + ",'" + ToSqlText(_WeChatPushDetailReceive.DIRECTION_IDS) + "'," + _WeChatPushDetailReceive.GROUP_TYPE + ",'" + ToSqlText(_WeChatPushDetailReceive.USER_NAME) + "',TO_DATE('" + ToSqlText(_WeChatPushDetailReceive.STATISTICS_DATE) + "','YYYY/MM/DD HH24:MI:SS')," + _WeChatPushDetailReceive.CURRENT_TOTALPRICE + "," + _WeChatPushDetailReceive.CASHPAY + "," + _WeChatPushDetailReceive.DIFFERENT_PRICE_MORE + "," + _WeChatPushDetailReceive.DIFFERENT_PRICE_LESS + "," + _WeChatPushDetailReceive.TICKETCOUNT + "," + _WeChatPushDetailReceive.TOTALOFFAMOUNT + "," + _WeChatPushDetailReceive.MOBILEPAYMENT + "," + _WeChatPushDetailReceive.COMMODITY_COUNT + "," + _WeChatPushDetailReceive.PASS_COUNT + "," + _WeChatPushDetailReceive.TOTAL_COUNT + "," + _WeChatPushDetailReceive.HOLIDAY_REVENUE + "," + _WeChatPushDetailReceive.HOLIDAY_TICKETCOUNT + "," + _WeChatPushDetailReceive.HOLIDAY_TOTALCOUNT + "," + _WeChatPushDetailReceive.HOLIDAY_DAYS + ",'" + ToSqlText(_WeChatPushDetailReceive.PROMOTION_REVENUES) + "'," + _WeChatPushDetailReceive.WEEK_REVENUE + "," + _WeChatPushDetailReceive.WEEK_AVERAGEPRICE + "," + _WeChatPushDetailReceive.WEEK_YEARONYEAR + "," + _WeChatPushDetailReceive.MONTH_REVENUE + "," + _WeChatPushDetailReceive.MONTH_AVERAGEPRICE + "," + _WeChatPushDetailReceive.MONTH_YEARONYEAR + "," + _WeChatPushDetailReceive.YEAR_REVENUE + "," + _WeChatPushDetailReceive.YEAR_AVERAGEPRICE + "," + _WeChatPushDetailReceive.YEAR_YEARONYEAR + "," + _WeChatPushDetailReceive.YEAR_TOTALPRICE + "," + _WeChatPushDetailReceive.MARKET_REVENUE + "," + _WeChatPushDetailReceive.RESTAURANT_REVENUE + "," + _WeChatPushDetailReceive.SNACK_REVENUE + "," + _WeChatPushDetailReceive.OTHER_REVENUE + "," + _WeChatPushDetailReceive.COMPREHENSIVE_REVENUE + "," + _WeChatPushDetailReceive.THEME_REVENUE + "," + _WeChatPushDetailReceive.STANDARD_REVENUE + "," + _WeChatPushDetailReceive.PAKINGZONE_REVENUE + ",'" + ToSqlText(_WeChatPushDetailReceive.SERVERPART_REVENUE) + "','" + ToSqlText(_WeChatPushDetailReceive.WECHATPUSHDETAIL_DESC) + "')");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertWeChatPushDetail)" + ex.Message);
                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // Dumps for this method use the WeChatPushDetailListen prefix.
                        string strFileName = filePath + "//WeChatPushDetailListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _WeChatPushDetailReceive.Encoding.GetString(_WeChatPushDetailReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // A row with this province and detail id is already present, so the result is
                    // true.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Outer failure path. It logs with the method name, dumps the source and returns
                // false.
                LogHelper.WriteReceiveLog("(InsertWeChatPushDetail)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//WeChatPushDetailListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _WeChatPushDetailReceive.Encoding.GetString(_WeChatPushDetailReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输微信销售概况数据
        /// <summary>
        /// 插入微信销售概况数据
        /// </summary>
        /// <param name="_WeChatPushSaleReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertWeChatPushSale(WeChatPushSaleReceive _WeChatPushSaleReceive)
        {
            OracleHelper _OracleHelper;

            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStrWeChat.Split(',')[0],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[1],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[2],
                                                 CommonHelper._OracleConnStrWeChat.Split(',')[3]);
                // The duplicate key is PROVINCE_CODE plus WECHATPUSHSALES_ID in T_WECHATPUSHSALES.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_STORAGE.T_WECHATPUSHSALES WHERE PROVINCE_CODE = '" + ToSqlText(_WeChatPushSaleReceive.PROVINCE_CODE) + "' AND WECHATPUSHSALES_ID = " + _WeChatPushSaleReceive.WECHATPUSHSALES_ID + "", "T_WECHATPUSHSALES").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // WECHATPUSHDETAIL_ID is stored as given, with no lookup in
                        // T_WECHATPUSHDETAIL, so a sales row can be written before or without its
                        // detail row. The ids, GROUP_TYPE and DATA_TYPE are numbers. The ten
                        // *_RANK values and the description are quoted text.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_STORAGE.T_WECHATPUSHSALES (WECHATPUSHSALES_ID,PROVINCE_CODE,\r\n                                WECHATPUSHDETAIL_ID,GROUP_TYPE,DATA_TYPE,FIRST_RANK,SECOND_RANK,THIRD_RANK,FOURTH_RANK,\r\n                                FIFTH_RANK,SIXTH_RANK,SEVENTH_RANK,EIGHTH_RANK,NINTH_RANK,TENTH_RANK,WECHATPUSHSALES_DESC)\r\n                            VALUES (" + _WeChatPushSaleReceive.WECHATPUSHSALES_ID + ",'" + ToSqlText(_WeChatPushSaleReceive.PROVINCE_CODE) + "'," + _WeChatPushSaleReceive.WECHATPUSHDETAIL_ID + "," + _WeChatPushSaleReceive.GROUP_TYPE + "," + _WeChatPushSaleReceive.DATA_TYPE + ",'" + ToSqlText(_WeChatPushSaleReceive.FIRST_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.SECOND_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.THIRD_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.FOURTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.FIFTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.SIXTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.SEVENTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.EIGHTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.NINTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.TENTH_RANK) + "','" + ToSqlText(_WeChatPushSaleReceive.WECHATPUSHSALES_DESC) + "')");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertWeChatPushSale)" + ex.Message);
                        //输出出错SQL文件

                        string filePath = Application.StartupPath + "//ErrorData";
                        // Dumps for this method use the WeChatPushSaleListen prefix.
                        string strFileName = filePath + "//WeChatPushSaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _WeChatPushSaleReceive.Encoding.GetString(_WeChatPushSaleReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // A duplicate key returns true without inserting.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Outer failure path, the same as in the other insert methods.
                LogHelper.WriteReceiveLog("(InsertWeChatPushSale)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//WeChatPushSaleListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _WeChatPushSaleReceive.Encoding.GetString(_WeChatPushSaleReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }
        }
        #endregion

        #region 传输数据采集
        /// <summary>
        /// 插入数据采集
        /// </summary>
        /// <param name="_DataCollectionReceive">解析好的参数</param>
        /// <returns>是否成功</returns>
        public static bool InsertDataCollection(DataCollectionReceive _DataCollectionReceive)
        {
            OracleHelper _OracleHelper;

            try
            {
                //初始化连接
                _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                 CommonHelper._OracleConnStr.Split(',')[1],
                                                 CommonHelper._OracleConnStr.Split(',')[2],
                                                 CommonHelper._OracleConnStr.Split(',')[3]);
                // Back on the main connection setting. The duplicate check is keyed on
                // SERVERPARTCODE and TRANSFER_ID in T_DATACOLLECTION.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_DATACOLLECTION WHERE SERVERPARTCODE = '" + ToSqlText(_DataCollectionReceive.SERVERPARTCODE) + "' AND TRANSFER_ID = " + _DataCollectionReceive.TRANSFER_ID + "", "T_DATACOLLECTION").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // TRANSFER_ID fills both DATACOLLECTION_ID and the TRANSFER_ID column, so
                        // the two are equal in every row written here. DATACOLLECTION_TYPE,
                        // TOTAL_COUNT, TOTALSELL_AMOUNT and TICKET_COUNT are numbers. The machine
                        // fields, MACADDRESS and TICKET_INFO are quoted text.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_DATACOLLECTION (DATACOLLECTION_ID,\r\n                                SERVERPARTCODE,SHOPCODE,MACHINECODE,MACADDRESS,MACHINENAME,DATACOLLECTION_TYPE,\r\n                                DATACOLLECTION_DATE,TOTAL_COUNT,TOTALSELL_AMOUNT,TICKET_COUNT,TICKET_INFO,TRANSFER_ID)\r\n                            VALUES (" + _DataCollectionReceive.TRANSFER_ID + ",'" + ToSqlText(_DataCollectionReceive.SERVERPARTCODE) + "','" + ToSqlText(_DataCollectionReceive.SHOPCODE) + "','" + ToSqlText(_DataCollectionReceive.MACHINECODE) + "','" + ToSqlText(_DataCollectionReceive.MACADDRESS) + "','" + ToSqlText(_DataCollectionReceive.MACHINENAME) + "'," + _DataCollectionReceive.DATACOLLECTION_TYPE + ",TO_DATE('" + ToSqlText(_DataCollectionReceive.DATACOLLECTION_DATE) + "','YYYY/MM/DD HH24:MI:SS')," + _DataCollectionReceive.TOTAL_COUNT + "," + _DataCollectionReceive.TOTALSELL_AMOUNT + "," + _DataCollectionReceive.TICKET_COUNT + ",'" + ToSqlText(_DataCollectionReceive.TICKET_INFO) + "'," + _DataCollectionReceive.TRANSFER_ID + ")");

                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteReceiveLog("(InsertDataCollection)" + ex.Message);

                        //输出出错SQL文件
                        string filePath = Application.StartupPath + "//ErrorData";
                        // Dumps for this method use the DataCollectionListen prefix.
                        string strFileName = filePath + "//DataCollectionListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        //将出错的数据记录到错误日志中。
                        FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                        StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        m_streamWriter.WriteLine("{0}", _DataCollectionReceive.Encoding.GetString(_DataCollectionReceive.Source).Trim(new char[] { '\0' }));
                        m_streamWriter.Flush();
                        m_streamWriter.Close();
                        fs.Close();

                        return false;
                    }
                }
                else
                {
                    // The key is already stored, so the result is true.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Outer failure path. It logs, dumps the received bytes and returns false.
                LogHelper.WriteReceiveLog("(InsertDataCollection)" + ex.Message);

                //输出出错SQL文件

                string filePath = Application.StartupPath + "//ErrorData";
                string strFileName = filePath + "//DataCollectionListen" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                //将出错的数据记录到错误日志中。
                FileStream fs = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
                m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                m_streamWriter.WriteLine("{0}", _DataCollectionReceive.Encoding.GetString(_DataCollectionReceive.Source).Trim(new char[] { '\0' }));
                m_streamWriter.Flush();
                m_streamWriter.Close();
                fs.Close();

                return false;
            }

        } 
        #endregion

        #region 传输传输工具信息

        /// <summary>
        /// 插入传输工具数据
        /// </summary>
        /// <param name="_TransferTool">对象</param>
        /// <returns></returns>
        public static bool InsertTransferTool(TransferTool _TransferTool)
        {
            // Unlike the other inserts, this method keeps one row per SERVERPARTCODE. It inserts
            // when the code is absent and otherwise updates the stored row. Every exception is
            // swallowed, with no log and no dump, so callers get no signal of failure.
            try
            {
                //初始化连接
                OracleHelper _OracleHelper = new OracleHelper(CommonHelper._OracleConnStr.Split(',')[0],
                                                     CommonHelper._OracleConnStr.Split(',')[1],
                                                     CommonHelper._OracleConnStr.Split(',')[2],
                                                     CommonHelper._OracleConnStr.Split(',')[3]);
                // The key here is SERVERPARTCODE alone, and no TRANSFER_ID is involved.
                if (_OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM HIGHWAY_EXCHANGE.T_TRANSFERTOOL WHERE SERVERPARTCODE = '" + ToSqlText(_TransferTool.SERVERPARTCODE) + "'", "T_TRANSFERTOOL").Tables[0].Rows.Count == 0)
                {
                    try
                    {
                        // The id comes from the HIGHWAY_EXCHANGE.SEQ_TRANSFERTOOL sequence.
                        // TRANSFERTOOL_DATE must fit the TO_DATE mask or the insert fails
                        // silently.
                        _OracleHelper.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_TRANSFERTOOL (\r\n                                TRANSFERTOOL_ID,SERVERPARTCODE,SERVERPART_NAME,TRANSFERTOOL_DATE,TRANSFERTOOL_DESC)\r\n                            VALUES (HIGHWAY_EXCHANGE.SEQ_TRANSFERTOOL.NEXTVAL,'" + ToSqlText(_TransferTool.SERVERPARTCODE) + "','" + ToSqlText(_TransferTool.SERVERPART_NAME) + "',TO_DATE('" + ToSqlText(_TransferTool.TRANSFERTOOL_DATE) + "','YYYY/MM/DD HH24:MI:SS'),'" + ToSqlText(_TransferTool.TRANSFERTOOL_DESC) + "')");

                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        // Overwrites the date, name and description with the incoming values,
                        // leaving the id and SERVERPARTCODE unchanged. If several rows share the
                        // code, all of them are updated.
                        _OracleHelper.ExcuteSql("UPDATE HIGHWAY_EXCHANGE.T_TRANSFERTOOL SET TRANSFERTOOL_DATE = TO_DATE('" + ToSqlText(_TransferTool.TRANSFERTOOL_DATE) + "','YYYY/MM/DD HH24:MI:SS'),SERVERPART_NAME = '" + ToSqlText(_TransferTool.SERVERPART_NAME) + "',TRANSFERTOOL_DESC = '" + ToSqlText(_TransferTool.TRANSFERTOOL_DESC) + "' WHERE SERVERPARTCODE = '" + ToSqlText(_TransferTool.SERVERPARTCODE) + "'");
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }

            // Returned whether the insert, the update or the connection succeeded or failed.
            return true;
        }

        #endregion
        #endregion

        #region 进程相关

        /// <summary>
        /// 判断进程是否存在
        /// </summary>
        /// <param name="ProcName">进程名（带.exe）</param>
        /// <returns>存在为True，不存在为False</returns>
        public static bool ProcessExists(string ProcName)
        {
            bool ProcState = false;
            // GetProcessesByName wants the name without its extension, so "Foo.exe" is cut at the
            // last dot to "Foo". A name with no dot makes LastIndexOf return -1, and Substring
            // then throws ArgumentOutOfRangeException.
            Process[] processes = Process.GetProcessesByName(ProcName.Substring(0, ProcName.LastIndexOf('.')));
            foreach (Process p in processes)
            {
                // The == comparison is ordinal and case-sensitive, so "foo.exe" does not match a
                // module named "Foo.exe". Any exception from reading MainModule propagates to the
                // caller.
                if (p.MainModule.ModuleName == ProcName)
                {
                    ProcState = true;
                    // Stops at the first match, because the result only says whether at least one
                    // instance exists.
                    break;
                }
            }
            return ProcState;
        }

        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="ProcName">进程名（带.exe）</param>
        public static void StartProc(string ProcName)
        {
            // Kills every running instance whose main module matches before starting a fresh one.
            // The call therefore restarts the program rather than adding a further instance.
            Process[] processes = Process.GetProcessesByName(ProcName.Substring(0, ProcName.LastIndexOf('.')));
            foreach (Process p in processes)
            {
                if (p.MainModule.ModuleName == ProcName)
                {
                    p.Kill();
                }
            }
            // Kill returns without waiting for the process to exit, so the old instance may still
            // be shutting down when this runs. The bare name is handed to Process.Start, which
            // finds the executable by the system's normal lookup.
            Process.Start(ProcName);
        }

        /// <summary>
        /// 启动进程，传入一个数组
        /// </summary>
        /// <param name="ProcNames">进程名（带.exe）</param>
        public static void StartProc(string[] ProcNames)
        {
            // Handles names in array order. An exception for one name ends the loop, and the names
            // after it are not restarted.
            foreach (string ProcName in ProcNames)
            {
                CommonHelper.StartProc(ProcName);
            }
        }

        /// <summary>
        /// 杀死进程
        /// </summary>
        /// <param name="ProcName">进程名（带.exe）</param>
        public static void KillProc(string ProcName)
        {
            // Same name split and module check as ProcessExists. Every match is killed instead of
            // stopping at the first.
            Process[] processes = Process.GetProcessesByName(ProcName.Substring(0, ProcName.LastIndexOf('.')));
            foreach (Process p in processes)
            {
                if (p.MainModule.ModuleName == ProcName)
                {
                    p.Kill();
                }
            }
        }

        /// <summary>
        /// 杀死进程，传入数组
        /// </summary>
        /// <param name="ProcNames">进程名（带.exe）</param>
        public static void KillProc(string[] ProcNames)
        {
            // Kills names in array order. A failure on one name leaves the later names running.
            foreach (string ProcName in ProcNames)
            {
                CommonHelper.KillProc(ProcName);
            }
        }
        #endregion

        #region 微信相关

        /// <summary>
        /// HttpPost传输 POST方式请求URL
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="postDataStr"></param>
        /// <returns></returns>
        public static string HttpPost(string Url, string postDataStr)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            // ContentLength is the UTF-8 byte count, not the character count. For example, a body
            // of the two characters 中文 is 6 bytes. This matches the bytes sent because a
            // StreamWriter built on a stream without an explicit encoding writes UTF-8 without a
            // byte order mark.
            request.ContentLength = Encoding.UTF8.GetByteCount(postDataStr);
            // Disposing the writer closes the request stream, which finishes the body before
            // GetResponse is called.
            using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
            {
                writer.Write(postDataStr);
                writer.Flush();
            }
            // GetResponse throws WebException for error statuses and network failures. This method
            // does not catch it, so callers receive it.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                string encoding = response.ContentEncoding;
                // The response's ContentEncoding value is passed to Encoding.GetEncoding as a
                // character set name. A missing or empty value falls back to UTF-8.
                if (encoding == null || encoding.Length < 1)
                {
                    encoding = "UTF-8"; //默认编码  
                }
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 获取access_token
        /// </summary>
        /// <param name="AppID">公众号的唯一标识</param>
        /// <param name="AppSecret">公众号的appsecret</param>
        /// <param name="access_token">存储access_token的TextBox</param>
        /// <param name="LastTime">凭证有效时间的TextBox</param>
        /// <param name="GetTime">获取access_token时间的TextBox</param>
        public static void GetAccess(string AppID, string AppSecret, TextBox access_token, TextBox LastTime, TextBox GetTime)
        {
            // AppID and AppSecret are appended to the query string exactly as given, without URL
            // encoding, and the request asks for a client_credential token.
            string url = "https://api.weixin.qq.com/cgi-bin/token?grant_type=client_credential&appid=" + AppID + "&secret=" + AppSecret;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "get";

            // Network or HTTP errors from GetResponse are not caught in this method and propagate
            // to the caller. The TextBoxes are then left unchanged.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                // The whole body is parsed as one JSON object. A body that is not a JSON object
                // makes the parse or the cast throw out of this method.
                JObject jo = (JObject)JsonConvert.DeserializeObject(reader.ReadToEnd());
                try
                {
                    // On success the token, the expires_in value and the local time of the call
                    // fill the three TextBoxes. These are WinForms controls, so this method must
                    // run on the thread that owns them.
                    access_token.Text = jo["access_token"].ToString();
                    LastTime.Text = jo["expires_in"].ToString();
                    GetTime.Text = DateTime.Now.ToString();
                }
                catch (Exception ex)
                {
                    // Reached when a key is missing: the indexer returns null and ToString throws.
                    // If access_token was present but expires_in was not, the first TextBox has
                    // already been updated. The service's errcode and errmsg are logged next, and
                    // if they are also absent the same null dereference throws out of this catch.
                    LogHelper.WriteSendLog(ex.Message);
                    string errcode = "错误代码：" + jo["errcode"].ToString() + "，错误原因：" + jo["errmsg"].ToString();
                    LogHelper.WriteSendLog(errcode);
                }
                reader.Close();

            }
        }
        #endregion

        #region 数据库结构判断
        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="_OracleHelper">底层类</param>
        /// <param name="UserName">用户名</param>
        /// <param name="TableName">表名</param>
        /// <param name="CreateTableSql">创建此表的脚本</param>
        public static void TableExists(OracleHelper _OracleHelper, string UserName, string TableName, string CreateTableSql)
        {
            // Reads DBA_TABLES, so the connected user needs access to that dictionary view. Oracle
            // stores unquoted names in upper case, so UserName and TableName must be passed in
            // upper case to match.
            DataTable dt = _OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM DBA_TABLES WHERE OWNER = '" + ToSqlText(UserName) + "' AND TABLE_NAME = '" + ToSqlText(TableName) + "'", "Template").Tables[0];
            if (dt.Rows.Count == 0)
            {
                // CreateTableSql runs as given, only when no row was found. Repeating the call
                // with the same names therefore does nothing once the table exists.
                _OracleHelper.ExcuteSql(CreateTableSql);
            }
        }

        /// <summary>
        /// 判断序列是否存在
        /// </summary>
        /// <param name="_OracleHelper">底层类</param>
        /// <param name="UserName">用户名</param>
        /// <param name="SequenceName">序列名</param>
        public static void SequenceExists(OracleHelper _OracleHelper, string UserName, string SequenceName)
        {
            // ALL_SEQUENCES lists only sequences the connected user can access. A sequence owned
            // by another user without a grant is not seen, and the CREATE below would then run and
            // fail because the name is taken.
            DataTable dt = _OracleHelper.ExcuteSqlGetDataSet("SELECT 1 FROM ALL_SEQUENCES WHERE SEQUENCE_OWNER = '" + ToSqlText(UserName) + "' AND SEQUENCE_NAME = '" + ToSqlText(SequenceName) + "'", "Template").Tables[0];
            if (dt.Rows.Count == 0)
            {
                // Creates the sequence starting at 1 and stepping by 1, with no upper bound and no
                // cycling, caching two values at a time. The names are concatenated directly, not
                // escaped, so they must be valid Oracle identifiers.
                _OracleHelper.ExcuteSql("CREATE SEQUENCE " + UserName + "." + SequenceName + " INCREMENT BY 1 START WITH 1 NOMAXVALUE NOMINVALUE NOCYCLE CACHE 2 NOORDER");
            }
        } 
        #endregion

        #region 对象判空
        /// <summary>
        /// 判断参数是不是空
        /// </summary>
        /// <param name="_Object">要判断的参数数组</param>
        public static bool ObjectEmpty(string[] _Object)
        {
            // Returns true only when every string has content. A single null or empty entry makes
            // the result false, so { "a", "" } gives false. An empty array gives true, and a null
            // array throws when foreach starts.
            bool ObjectState = true;
            foreach (string Object in _Object)
            {
                // The loop keeps going after a miss, and only the final flag decides the result.
                if (string.IsNullOrEmpty(Object))
                {
                    ObjectState = false;
                }
            }
            return ObjectState;
        }
        #endregion

        #region 网络互通
        /// <summary>
        /// 验证网络连接状态
        /// </summary>
        /// <param name="ConnectUrl">要验证的地址</param>
        public static bool ConnectState(string ConnectUrl)
        {
            try
            {
                // WebRequest.Create throws for a malformed URL or an unsupported scheme, and the
                // catch below turns that into false.
                HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(ConnectUrl);//访问指定的Url地址
                myHttpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                myHttpWebRequest.Method = "GET";

                //发送Web请求并获取相应回应信息                
                HttpWebResponse response = (HttpWebResponse)myHttpWebRequest.GetResponse();

                // Only status 200 counts as reachable. Another success code such as 204 gives
                // false, and error codes make GetResponse throw, which also yields false.
                // Redirects are followed by default, so the status checked is that of the final
                // response.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    response.Close();
                    return true;
                }
                else
                {
                    response.Close();
                    return false;
                }
            }
            catch
            {
                // Any failure becomes false without logging, including DNS errors, timeouts and
                // error statuses, so the caller cannot tell the causes apart.
                return false;
            }
        }
        #endregion       
    }
}
