/*
 * Pushes per-shop sales and end-of-shift settlement records from an Oracle database to an HTTP
 * handler as form posts. UpLoad reads the valid shop list and calls UploadData once per shop.
 * UploadData asks SaleQrCode (type 3001) or EndAccountQrCode (any other type) for a table of
 * delimited text rows plus a shared check code, then posts rows until the server replies with that
 * code. Both builders merge rows from a newer and an older table after
 * ConvertOracleTableToDotNetTable widens integer and double columns to decimal. SQL text is built
 * by concatenation, with SqlText doubling quotes and SqlDate giving culture-invariant date text
 * for TO_DATE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace SocketTransfer.SDK
{
    public class ScanUpdateHelper
    {
        /// <summary>
        /// UploadData catches its own errors, so one shop's failure does not stop the loop over
        /// shops. Only a failure of the fallback shop query, or in reading a shop row's columns,
        /// reaches the outer catch, which writes to a log whose name carries the current day.
        /// </summary>
        public static void UpLoad(int dataType, OracleHelper oracleHelper, string updateURL = "http://203.0.113.10:8010")
        {
            int successNum = 0;
            bool isReplaceColumnName = false;
            try
            {
                DataTable dt_shop = null;
                try
                {
                     // This query reads the column SERVERPARTCODE. If Oracle rejects it, the catch
                     // retries with SERVERPART_CODE aliased back, so the loop below can read the
                     // column under one name either way.
                     dt_shop = oracleHelper.ExcuteSqlGetDataSet(@"SELECT SERVERPARTCODE,SHOPCODE 
                        FROM HIGHWAY_EXCHANGE.T_SHOPMESSAGE 
                        WHERE VALID = 1", "Template").Tables[0];
                }
                catch
                {
                    dt_shop = oracleHelper.ExcuteSqlGetDataSet(@"SELECT SERVERPART_CODE AS SERVERPARTCODE,SHOPCODE 
                        FROM HIGHWAY_EXCHANGE.T_SHOPMESSAGE 
                        WHERE VALID = 1", "Template").Tables[0];
                    // Set only on the fallback path. EndAccountQrCode uses it to pick the same
                    // column spelling when it queries T_ENDACCOUNT.
                    isReplaceColumnName = true;
                }
                for (int i = 0; i < dt_shop.Rows.Count; i++)
                {
                    // successNum counts the shops for which UploadData returned true.
                    if (UploadData(dataType, dt_shop.Rows[i]["SERVERPARTCODE"].ToString(), dt_shop.Rows[i]["SHOPCODE"].ToString(), oracleHelper, updateURL, isReplaceColumnName))
                    {
                        successNum++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteSendLog("自动扫码上传失败:(" + dataType.ToString() + ")" + ex.Message, "日志_ScanUpdate" + DateTime.Now.ToString("yyyyMMdd"), false);
            }
        }

        /// <summary>
        /// Returns true when the builder yields no rows, or as soon as one posted row gets a
        /// response equal to checkCode; rows after that one are not posted. Returns false when
        /// every row was posted without a matching reply, or when any query, parse or HTTP step
        /// throws, in which case the error is logged.
        /// </summary>
        private static bool UploadData(int dataType, string ServerCode, string ShopCode, OracleHelper oracleHelper, string updateURL, bool isReplaceColumnName = false)
        {
            DataTable qrTable = null;
            int length = 0, rowCount = 0, recordCount = 0, scanIndex = 0, scanCount = 0;
            string salestr = "", psstr = "", checkCode = "";
            try
            {
                // 3001 selects the sales builder. Every other value goes to the settlement
                // builder, including values that are not otherwise handled.
                if (dataType == 3001)//消费
                {
                    qrTable = SaleQrCode(ServerCode, ShopCode, oracleHelper, out checkCode);
                }
                else
                {
                    qrTable = EndAccountQrCode(ServerCode, ShopCode, isReplaceColumnName, oracleHelper, out checkCode);
                }
                if (qrTable.Rows.Count > 0)
                {
                    for (int i = 0; i < qrTable.Rows.Count; i++)
                    {
                        string sendText = "";
                        if (dataType == 3001)//消费
                        {
                            salestr = HttpUtility.UrlEncode(qrTable.Rows[i]["salestr"].ToString());
                            // Length is taken from the raw text before URL-encoding, so it counts
                            // characters, not encoded bytes.
                            length = qrTable.Rows[i]["salestr"].ToString().Length;
                            // Convert.ToInt16 throws for a chunk number above 32767, which sends
                            // control to the catch and a false result.
                            rowCount = Convert.ToInt16(qrTable.Rows[i]["salerow"]);
                            // ScanIndex is 1-based over the whole table, while salerow restarts at
                            // 1 for each time window.
                            scanIndex = i + 1;
                            scanCount = qrTable.Rows.Count;
                            int recordnum = 0;
                            // RecordCount is the number of chunks sharing this row's end date.
                            // Example: a window split into three chunks gives RecordCount 3 on
                            // each of them, while ScanCount is the total across all windows.
                            for (int j = 0; j < qrTable.Rows.Count; j++)
                            {
                                if (Convert.ToDateTime(qrTable.Rows[j]["enddate"]) == Convert.ToDateTime(qrTable.Rows[i]["enddate"]))
                                {
                                    recordnum++;
                                }
                            }
                            recordCount = recordnum;
                            sendText = "CommoditySale_New=" + salestr + "&Length=" + length.ToString() + "&RowCount=" + rowCount.ToString() + "&RecordCount=" + recordCount.ToString() + "&CheckCode=" + qrTable.Rows[i]["checkMD5"].ToString() + "&ScanIndex=" + scanIndex.ToString() + "&ScanCount=" + scanCount.ToString();
                        }
                        else
                        {
                            // Settlement rows send the end-account text and the joined cashier
                            // text. Length adds both raw lengths, and RowCount, ScanIndex and
                            // ScanCount all come from the row position and the table size.
                            salestr = HttpUtility.UrlEncode(qrTable.Rows[i]["endaccountstr"].ToString());
                            psstr = HttpUtility.UrlEncode(qrTable.Rows[i]["personsellstr"].ToString());
                            length = qrTable.Rows[i]["endaccountstr"].ToString().Length + qrTable.Rows[i]["personsellstr"].ToString().Length;
                            rowCount = i + 1;
                            scanIndex = i + 1;
                            scanCount = qrTable.Rows.Count;
                            recordCount = qrTable.Rows.Count;
                            // The Personsell parameter is left out of the text entirely when the
                            // settlement has no cashier records.
                            sendText = "EndAccount=" + salestr + (psstr == "" ? "" : "&Personsell=" + psstr) + "&Length=" + length.ToString() + "&RowCount=" + rowCount.ToString() + "&RecordCount=" + recordCount.ToString() + "&CheckCode=" + qrTable.Rows[i]["checkMD5"].ToString() + "&ScanIndex=" + rowCount.ToString() + "&ScanCount=" + recordCount.ToString();
                        }
                        
                        string retString = "";
                        // Each row is a separate synchronous POST. GetResponse throws a
                        // WebException on an error HTTP status, which ends the whole shop's upload
                        // through the catch.
                        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(updateURL + "/MobileServicePlatform/Handler/handler_ajax.ashx");
                        httpRequest.Method = "POST";
                        httpRequest.ContentType = "application/x-www-form-urlencoded";
                        // sendText already holds URL-encoded values and is encoded again as
                        // action_data, so those values arrive encoded twice in the body.
                        // ContentLength is the UTF-8 byte count of the full body.
                        byte[] bytes = Encoding.UTF8.GetBytes("action_type=ScanCodeUpdate&action_data=" + HttpUtility.UrlEncode(sendText) + "&action_record=1");
                        httpRequest.ContentLength = bytes.Length;
                        using (System.IO.Stream stream = httpRequest.GetRequestStream())
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        using (WebResponse wr = httpRequest.GetResponse())
                        {
                            System.IO.Stream respStream = wr.GetResponseStream();
                            System.IO.StreamReader reader = new System.IO.StreamReader(respStream);
                            // The reply is compared as a whole string, so any extra whitespace or
                            // wrapping around it makes it differ from checkCode.
                            retString = reader.ReadToEnd();
                        }
                        // checkCode is the hash the builder computed over all rows, so a match on
                        // any single row ends the loop with true.
                        if (retString==checkCode)
                        {
                            return true;
                        }
                    }
                }
                else//如果没有对应记录,返回正确
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteSendLog("自动扫码上传失败:(" + dataType.ToString() + ")" + ex.Message, "日志_ScanUpdate" + DateTime.Now.ToString("yyyyMMdd"), false);
            }
            return false;
        }

        /// <summary>
        /// Builds sales chunks for each distinct serverpart, shop, start and end window that ends
        /// after the start of yesterday and has a transfer state below 9 or null. Each window's
        /// item lines are joined into strings of about 300 characters, each starting with the
        /// window header. Every result row receives the hash of all chunk strings joined by commas,
        /// and that hash is also returned as checkCode.
        /// </summary>
        private static DataTable SaleQrCode(string ServerCode, string ShopCode, OracleHelper oracleHelper, out string checkCode)
        {
            string mystr = "", salestr = "", sqlstr = "", saleitemstr = "";
            int itemRow = 0;
            checkCode = "";
            DataTable mytable = new DataTable();
            mytable.Columns.Add("id", typeof(decimal));
            mytable.Columns.Add("startdate", typeof(DateTime));
            mytable.Columns.Add("enddate", typeof(DateTime));
            mytable.Columns.Add("salestr", typeof(string));
            mytable.Columns.Add("salerow", typeof(int));
            mytable.Columns.Add("checkMD5", typeof(string));

            DataTable scdt = oracleHelper.ExcuteSqlGetDataSet(
                @"SELECT TRANSFER_ID, SERVERPARTCODE, SHOPCODE,STARTDATE,ENDDATE  
                FROM HIGHWAY_EXCHANGE.T_TRANSFER_SALE A 
                WHERE SERVERPARTCODE = '" + SqlText(ServerCode) + "' AND SHOPCODE = '" + SqlText(ShopCode) + @"' AND 
                    ENDDATE > TRUNC(SYSDATE) - 1 AND NVL(TRANSFER_STATE,0) < 9 
                ORDER BY TRANSFER_ID ASC"
                , "Template").Tables[0];
            // ToTable with distinct set to true collapses transfer records that share the same
            // four values, so each window is processed once. The column names are matched
            // case-insensitively against the upper-case query columns.
            DataTable scdtGroup = scdt.DefaultView.ToTable(true, "serverpartcode", "shopcode", "startdate", "enddate");
            for (int i = 0; i < scdtGroup.Rows.Count; i++)
            {
                itemRow = 0;
                // Header for each chunk is serverpart|shop|start|end, with both dates as
                // yyyyMMddHHmmss.
                mystr = scdtGroup.Rows[i]["serverpartcode"].ToString() + "|" + scdtGroup.Rows[i]["shopcode"].ToString() + "|" + Convert.ToDateTime(scdtGroup.Rows[i]["startdate"]).ToString("yyyyMMddHHmmss") + "|" + Convert.ToDateTime(scdtGroup.Rows[i]["enddate"]).ToString("yyyyMMddHHmmss");
                // Items from the newer sales table are selected by creation time inside the window
                // and filtered by service area code only, not by shop.
                sqlstr = @"SELECT B.COMMODITY_SYMBOL,A.TOTAL_COUNT,A.TOTAL_AMOUNT 
                    FROM  HIGHWAY_EXCHANGE.T_COMMODITYSALE_NEW A,
                                HIGHWAY_EXCHANGE.T_COMMODITYEX B 
                    WHERE A.COMMODITY_CODE = B.COMMODITY_CODE AND 
                        A.CREATE_DATE BETWEEN TO_DATE('" + SqlDate(scdtGroup.Rows[i]["startdate"]) + @"','YYYY/MM/DD HH24:MI:SS') AND 
                        TO_DATE('" + SqlDate(scdtGroup.Rows[i]["enddate"]) + @"','YYYY/MM/DD HH24:MI:SS') AND 
                        B.SERVERPARTCODE = '" + SqlText(ServerCode) + @"' 
                    ORDER BY COMMODITYSALE_ID";
                DataTable dt1 = oracleHelper.ExcuteSqlGetDataSet(sqlstr, "Template").Tables[0];
                // Items from the older sales table must match the window's exact start and end
                // plus both codes. Its columns are aliased to the newer table's names so the two
                // results can be merged.
                sqlstr = @"SELECT B.COMMODITY_SYMBOL,
                        A.TOTALCOUNT AS TOTAL_COUNT,
                        A.TOTALSELLAMOUNT AS TOTAL_AMOUNT 
                    FROM  HIGHWAY_EXCHANGE.T_COMMODITYSALE A, 
                                HIGHWAY_EXCHANGE.T_COMMODITYEX B 
                    WHERE A.STARTDATE = TO_DATE('" + SqlDate(scdtGroup.Rows[i]["startdate"]) + @"','YYYY/MM/DD HH24:MI:SS') AND 
                        A.ENDDATE = TO_DATE('" + SqlDate(scdtGroup.Rows[i]["enddate"]) + @"','YYYY/MM/DD HH24:MI:SS') AND 
                        A.SERVERPARTCODE = '" + SqlText(ServerCode) + @"' AND SHOPCODE = '" + SqlText(ShopCode) + @"' AND A.COMMODITY_CODE = B.COMMODITY_CODE 
                    ORDER BY COMMODITYSALE_ID";
                DataTable dt2 = oracleHelper.ExcuteSqlGetDataSet(sqlstr, "Template").Tables[0];
                // Widening numeric columns to decimal on both sides gives the two tables matching
                // column types before Merge. With no primary key, dt2's rows are appended after
                // dt1's.
                dt1 = ConvertOracleTableToDotNetTable(dt1);
                dt2 = ConvertOracleTableToDotNetTable(dt2);
                dt1.Merge(dt2);
                for (int ii = 0; ii < dt1.Rows.Count; ii++)
                {
                    // Each item is symbol^count^amount. Replace strips every ".00" occurrence, so
                    // 3.00 becomes 3 while 3.50 stays as it is.
                    saleitemstr = dt1.Rows[ii]["commodity_symbol"].ToString() + "^" + dt1.Rows[ii]["total_count"].ToString().Replace(".00", "") + "^" + dt1.Rows[ii]["total_amount"].ToString().Replace(".00", "");

                    // The length check includes the header already inside salestr. Example: with
                    // 290 characters accumulated and a 15-character item, 305 exceeds 300, so the
                    // 290-character text is stored as a chunk and the item starts a new chunk with
                    // a fresh header.
                    if (salestr.Length + saleitemstr.Length > 300)
                    {
                        itemRow += 1;
                        DataRow dr = mytable.NewRow();
                        dr["id"] = itemRow;
                        dr["startdate"] = scdtGroup.Rows[i]["startdate"];
                        dr["enddate"] = scdtGroup.Rows[i]["enddate"];
                        dr["salestr"] = salestr;
                        dr["salerow"] = itemRow;
                        mytable.Rows.Add(dr);
                        salestr = "";
                    }
                    // A new chunk begins with the header and a pipe. Later items are appended
                    // after commas.
                    salestr = salestr + (salestr == "" ? mystr + "|" : ",") + saleitemstr;

                    // The last item always flushes the pending text, so no item is left unsent. A
                    // window with no items adds no row.
                    if (ii == dt1.Rows.Count - 1)
                    {
                        itemRow += 1;
                        DataRow dr = mytable.NewRow();
                        dr["id"] = itemRow;
                        dr["startdate"] = scdtGroup.Rows[i]["startdate"];
                        dr["enddate"] = scdtGroup.Rows[i]["enddate"];
                        dr["salestr"] = salestr;
                        dr["salerow"] = itemRow;
                        mytable.Rows.Add(dr);
                        salestr = "";
                    }
                }
                // mytable accumulates chunks across all windows, so after each window the hash is
                // recomputed over every chunk so far. The value written last covers them all, and
                // checkCode stays empty if no window had items.
                if (mytable.Rows.Count>0)
                {
                    string md5_result = "";
                    string md5Str = "";
                    for (int k = 0; k < mytable.Rows.Count; k++)
                    {
                        md5Str = md5Str + (md5Str == "" ? "" : ",") + mytable.Rows[k]["salestr"].ToString();
                    }
                    md5_result = CreateMD5(md5Str);
                    for (int k = 0; k < mytable.Rows.Count; k++)
                    {
                        mytable.Rows[k]["checkMD5"]=md5_result;
                    }
                    checkCode = md5_result;
                }
            }
            return mytable;
        }

        /// <summary>
        /// Builds one row per settlement record from two sources: the newer table, with records
        /// ending after the start of yesterday, and the older T_ENDACCOUNT table, with records
        /// ending after today's midnight. Both require a transfer state below 9 or null. Each row
        /// holds a pipe-joined settlement text and a comma-joined list of pipe-joined cashier
        /// texts. The hash covers only the settlement texts.
        /// </summary>
        private static DataTable EndAccountQrCode(string ServerCode, string ShopCode, bool isReplaceColumnName, OracleHelper oracleHelper, out string checkCode)
        {
            string mystr = "", salestr = "", psstr = "";
            checkCode = "";
            DataTable mytable = new DataTable("list");
            mytable.Columns.Add("id", typeof(decimal));
            mytable.Columns.Add("startdate", typeof(DateTime));
            mytable.Columns.Add("enddate", typeof(DateTime));
            mytable.Columns.Add("endaccountstr", typeof(string));
            //增加收费员信息表
            mytable.Columns.Add("personsellstr", typeof(string));
            mytable.Columns.Add("flag", typeof(string));
            mytable.Columns.Add("checkMD5", typeof(string));

            // The -1 literals give TICKETBILL and OTHERPAY a fixed value in this table, which the
            // loop below replaces with amounts from PAYMENT_DETAILS.
            DataTable scdt = oracleHelper.ExcuteSqlGetDataSet(
                @"SELECT ENDACCOUNT_ID,STARTDATE,ENDDATE,SERVERPARTCODE,
                    SHOPCODE,MACHINECODE,ENDPERSON_CODE,TICKET_COUNT,
                    TOTAL_COUNT,TOTAL_AMOUNT,TOTAL_OFFAMOUNT,CASHPAY,
                    BANKPAY,-1 AS TICKETBILL,MEMBERPAY,COUPONPAY,-1 AS OTHERPAY,
                    CONTRIBUTION_AMOUNT,ENDACCOUNT_TYPE,PAYMENT_DETAILS,ENDACCOUNT_CODE 
                FROM HIGHWAY_EXCHANGE.T_ENDACCOUNT_NEW 
                WHERE SERVERPARTCODE = '" + SqlText(ServerCode) + @"' AND 
                    SHOPCODE = '" + SqlText(ShopCode) + @"' AND ENDDATE > TRUNC(SYSDATE) - 1 AND NVL(TRANSFER_STATE,0) < 9 
                ORDER BY ENDDATE ASC"
                , "Template").Tables[0];
            // The older table has real TICKETBILL and OTHERPAY columns, and empty PAYMENT_DETAILS
            // and ENDACCOUNT_CODE. The aliases give it the same column names as the first query,
            // so Merge lines up the columns by name.
            DataTable scdt2 = oracleHelper.ExcuteSqlGetDataSet(
                @"SELECT A.ENDACCOUNT_ID,A.ENDACCOUNT_STARTDATE AS STARTDATE,
                    A.ENDACCOUNT_DATE AS ENDDATE," + (isReplaceColumnName ? "A.SERVERPART_CODE" : "A.SERVERPARTCODE") + @" AS SERVERPARTCODE, 
                    A.SHOPCODE,A.MACHINECODE,A.ENDPERSONCODE AS ENDPERSON_CODE,
                    A.TICKETCOUNT AS TICKET_COUNT,A.TOTALCOUNT AS TOTAL_COUNT,
                    A.TOTALSELLAMOUNT AS TOTAL_AMOUNT,A.TOTALOFFAMOUNT AS TOTAL_OFFAMOUNT,
                    A.CASH AS CASHPAY, A.CREDITCARD AS BANKPAY,A.TICKETBILL,A.VIPPERSON AS MEMBERPAY,
                    A.COSTBILL AS COUPONPAY,A.OTHERPAY,A.CASHPAY AS CONTRIBUTION_AMOUNT,
                    A.FLAG AS ENDACCOUNT_TYPE,'' AS PAYMENT_DETAILS,'' AS ENDACCOUNT_CODE 
                FROM T_ENDACCOUNT A 
                WHERE " + (isReplaceColumnName ? "A.SERVERPART_CODE" : "A.SERVERPARTCODE") + @" = '" + SqlText(ServerCode) + @"' AND 
                    A.SHOPCODE = '" + SqlText(ShopCode) + @"' AND A.ENDACCOUNT_DATE > TRUNC(SYSDATE) AND 
                    NVL(A.TRANSFER_STATE,0) < 9 
                ORDER BY A.ENDACCOUNT_DATE ASC"
                , "Template").Tables[0];
            // After merging, the columns follow the first query's order, which fixes the field
            // order in each pipe string.
            scdt = ConvertOracleTableToDotNetTable(scdt);
            scdt2 = ConvertOracleTableToDotNetTable(scdt2);
            scdt.Merge(scdt2);
            foreach (DataRow dr in scdt.Rows)
            {
                mystr = "";
                salestr = "";
                // Columns are emitted in order. PAYMENT_DETAILS and ENDACCOUNT_CODE reach the
                // switch's default case and are left out, while TICKETBILL and OTHERPAY get their
                // own handling.
                for (int i = 0; i < scdt.Columns.Count; i++)
                {
                    //支付方式，微信支付宝需要特殊处理
                    if (scdt.Columns[i].ColumnName != "TICKETBILL" && scdt.Columns[i].ColumnName != "OTHERPAY" && scdt.Columns[i].ColumnName != "PAYMENT_DETAILS" && scdt.Columns[i].ColumnName != "ENDACCOUNT_CODE")
                    {
                        // DateTime columns become yyyyMMddHHmmss, and a null date makes
                        // Convert.ToDateTime throw. Other values use ToString with every ".00"
                        // removed, so a DBNull becomes an empty field.
                        mystr = mystr + (mystr == "" ? "" : "|") + (scdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr[i]).ToString("yyyyMMddHHmmss") : dr[i].ToString().Replace(".00", ""));
                    }
                    else
                    {
                        //用于微信支付及支付宝支付
                        string[] details = dr["PAYMENT_DETAILS"].ToString().Split(',');
                        // PAYMENT_DETAILS is read as comma-separated KEY:VALUE pairs with
                        // case-insensitive keys. Example: "WECHATPAY:12.00,ALIPAY:5" gives
                        // WECHATPAY=12.00 and ALIPAY=5. A part without a colon is skipped, and a
                        // repeated key makes Add throw, which fails the whole shop in UploadData.
                        Dictionary<string, string> dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        for (int k = 0; k < details.Length; k++)
                        {
                            if (details[k].Split(':').Length > 1)
                            {
                                dictionary.Add(details[k].Split(':')[0], details[k].Split(':')[1]);
                            }
                        }
                        switch (scdt.Columns[i].ColumnName)
                        {
                            case "TICKETBILL":
                                // A value of -1, which the newer table's query always supplies,
                                // selects the WECHATPAY entry, or 0 when there is none. The pipe
                                // is prepended unconditionally because earlier columns always come
                                // before this one.
                                if (dr["TICKETBILL"].ToString() == "-1")
                                {
                                    if (dictionary.ContainsKey("WECHATPAY"))
                                    {
                                        mystr = mystr + "|" + dictionary["WECHATPAY"].Replace(".00", "");
                                    }
                                    else
                                    {
                                        mystr += "|0";
                                    }
                                }
                                else
                                {
                                    mystr = mystr + (mystr == "" ? "" : "|") + (scdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr[i]).ToString("yyyyMMddHHmmss") : dr[i].ToString().Replace(".00", ""));
                                }
                                break;
                            case "OTHERPAY":
                                // Same rule as TICKETBILL, using the ALIPAY entry instead.
                                if (dr["OTHERPAY"].ToString() == "-1")
                                {
                                    if (dictionary.ContainsKey("ALIPAY"))
                                    {
                                        mystr = mystr + "|" + dictionary["ALIPAY"].Replace(".00", "");
                                    }
                                    else
                                    {
                                        mystr += "|0";
                                    }
                                }
                                else
                                {
                                    mystr = mystr + (mystr == "" ? "" : "|") + (scdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr[i]).ToString("yyyyMMddHHmmss") : dr[i].ToString().Replace(".00", ""));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Cashier records from the newer table are linked by the settlement's
                // ENDACCOUNT_CODE. For rows from the older table that code is '', which Oracle
                // treats as NULL, so the equality matches nothing there.
                DataTable sdt = oracleHelper.ExcuteSqlGetDataSet(@"SELECT PERSONSELL_ID,SERVERPARTCODE,SHOPCODE,MACHINECODE,
                        STARTDATE,ENDDATE,SELLWORKER_CODE,TICKET_COUNT,TOTAL_COUNT,
                        TOTAL_AMOUNT,TOTAL_OFFAMOUNT,CASHPAY,-1 AS TICKETBILL,BANKPAY,
                        MEMBERPAY,COUPONPAY,-1 AS OTHERPAY,CONTRIBUTION_AMOUNT,
                        SELLWORKER_CODE AS ENDPERSONCODE,PAYMENT_DETAILS 
                    FROM HIGHWAY_EXCHANGE.T_PERSONSELL_NEW 
                    WHERE SERVERPARTCODE = '" + SqlText(ServerCode) + @"' AND SHOPCODE = '" + SqlText(ShopCode) + @"' AND 
                        ENDACCOUNT_CODE = '" + SqlText(dr["ENDACCOUNT_CODE"].ToString()) + @"' 
                    ORDER BY PERSONSELL_ID ASC", "Template").Tables[0];

                // Cashier records from the older table are linked by time instead: only those
                // lying fully within the settlement's start and end are selected.
                DataTable sdt2 = oracleHelper.ExcuteSqlGetDataSet(@"SELECT PERSONSELL_ID,SERVERPARTCODE,SHOPCODE,MACHINECODE,
                        STARTDATE,ENDDATE,CASHWORKER_CODE AS SELLWORKER_CODE,
                        TICKETCOUNT AS TICKET_COUNT,TOTALCOUNT AS TOTAL_COUNT,
                        TOTALSELLAMOUNT AS TOTAL_AMOUNT,TOTALOFFAMOUNT AS TOTAL_OFFAMOUNT,
                        CASH AS CASHPAY,TICKETBILL,CREDITCARD AS BANKPAY,VIPPERSON AS MEMBERPAY,
                        COSTBILL AS COUPONPAY,OTHERPAY,CASHPAY AS CONTRIBUTION_AMOUNT,
                        ENDPERSONCODE,'' AS PAYMENT_DETAILS 
                    FROM HIGHWAY_EXCHANGE.T_PERSONSELL 
                    WHERE SERVERPARTCODE = '" + SqlText(ServerCode) + @"' AND SHOPCODE = '" + SqlText(ShopCode) + @"' AND 
                        STARTDATE >= TO_DATE('" + SqlDate(dr["STARTDATE"]) + @"','YYYY/MM/DD HH24:MI:SS') AND 
                        ENDDATE <= TO_DATE('" + SqlDate(dr["ENDDATE"]) + @"','YYYY/MM/DD HH24:MI:SS') 
                    ORDER BY PERSONSELL_ID ASC", "Template").Tables[0];
                // Same numeric widening as above, so the two cashier tables can be merged.
                sdt = ConvertOracleTableToDotNetTable(sdt);
                sdt2 = ConvertOracleTableToDotNetTable(sdt2);
                sdt.Merge(sdt2);
                foreach (DataRow dr2 in sdt.Rows)
                {
                    psstr = "";
                    // Same field rules as the settlement text. This table has no ENDACCOUNT_CODE
                    // column, so only PAYMENT_DETAILS is dropped.
                    for (int i = 0; i < sdt.Columns.Count; i++)
                    {
                        //支付方式，微信支付宝需要特殊处理
                        if (sdt.Columns[i].ColumnName != "TICKETBILL" && sdt.Columns[i].ColumnName != "OTHERPAY" && sdt.Columns[i].ColumnName != "PAYMENT_DETAILS")
                        {
                            psstr = psstr + (psstr == "" ? "" : "|") + (sdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr2[i]).ToString("yyyyMMddHHmmss") : dr2[i].ToString().Replace(".00", ""));
                        }
                        else
                        {
                            //用于微信支付及支付宝支付
                            string[] details = dr2["PAYMENT_DETAILS"].ToString().Split(',');
                            Dictionary<string, string> dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            for (int k = 0; k < details.Length; k++)
                            {
                                if (details[k].Split(':').Length > 1)
                                {
                                    dictionary.Add(details[k].Split(':')[0], details[k].Split(':')[1]);
                                }
                            }
                            switch (sdt.Columns[i].ColumnName)
                            {
                                case "TICKETBILL":
                                    if (dr2["TICKETBILL"].ToString() == "-1")
                                    {
                                        if (dictionary.ContainsKey("WECHATPAY"))
                                        {
                                            psstr = psstr + "|" + dictionary["WECHATPAY"].Replace(".00", "");
                                        }
                                        else
                                        {
                                            psstr += "|0";
                                        }
                                    }
                                    else
                                    {
                                        psstr = psstr + (psstr == "" ? "" : "|") + (sdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr2[i]).ToString("yyyyMMddHHmmss") : dr2[i].ToString().Replace(".00", ""));
                                    }
                                    break;
                                case "OTHERPAY":
                                    if (dr2["OTHERPAY"].ToString() == "-1")
                                    {
                                        if (dictionary.ContainsKey("ALIPAY"))
                                        {
                                            psstr = psstr + "|" + dictionary["ALIPAY"].Replace(".00", "");
                                        }
                                        else
                                        {
                                            psstr += "|0";
                                        }
                                    }
                                    else
                                    {
                                        psstr = psstr + (psstr == "" ? "" : "|") + (sdt.Columns[i].DataType.ToString() == "System.DateTime" ? Convert.ToDateTime(dr2[i]).ToString("yyyyMMddHHmmss") : dr2[i].ToString().Replace(".00", ""));
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Cashier texts for one settlement are joined with commas. salestr is reset
                    // for each settlement, so no cashier text carries into the next row.
                    salestr = salestr + (salestr == "" ? "" : ",") + psstr;
                }

                // id takes the settlement id and flag takes its ENDACCOUNT_TYPE.
                DataRow mydr = mytable.NewRow();
                mydr["id"] = dr["endaccount_id"];
                mydr["startdate"] = dr["startdate"];
                mydr["enddate"] = dr["enddate"];
                mydr["endaccountstr"] = mystr;
                mydr["personsellstr"] = salestr;
                mydr["flag"] = dr["endaccount_type"];
                mytable.Rows.Add(mydr);

                // After every row the hash is recomputed over all settlement texts added so far,
                // so the final checkCode and every row's checkMD5 cover the full set. Cashier
                // texts are not part of it, and with no settlements checkCode stays empty.
                string md5_result = "";
                string md5Str = "";
                for (int k = 0; k < mytable.Rows.Count; k++)
                {
                    md5Str = md5Str + (md5Str == "" ? "" : ",") + mytable.Rows[k]["endaccountstr"].ToString();
                }
                md5_result = CreateMD5(md5Str);
                for (int k = 0; k < mytable.Rows.Count; k++)
                {
                    mytable.Rows[k]["checkMD5"] = md5_result;
                }
                checkCode = md5_result;
            }
            return mytable;
        }

        /// <summary>  
        /// 以UTF8编码计算MD5校验码  
        /// </summary>  
        /// <param name="text">需要计算的原始数据</param>  
        /// <returns></returns>  
        private static string CreateMD5(string text)
        {
            MD5CryptoServiceProvider myCreateMD5 = new MD5CryptoServiceProvider();
            byte[] result = myCreateMD5.ComputeHash(Encoding.UTF8.GetBytes(text));
            // Keeps bytes 4 through 11 of the 16-byte digest, so the result is 16 uppercase hex
            // characters. BitConverter writes them as dash-separated pairs, and the next line
            // removes the dashes.
            string md5Result = BitConverter.ToString(result, 4, 8);
            md5Result = md5Result.Replace("-", "");
            return md5Result;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubling each quote keeps a value inside its quoted SQL literal, so ab'c becomes
            // ab''c. A null value becomes an empty literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 日期转为与 'YYYY/MM/DD HH24:MI:SS' 相符的文本，不随区域设置变化
        /// </summary>
        private static string SqlDate(object value)
        {
            // Invariant formatting with a 24-hour clock matches the 'YYYY/MM/DD HH24:MI:SS' mask
            // on any machine locale. Convert.ToDateTime throws for DBNull, so a null date ends the
            // build with an exception.
            return Convert.ToDateTime(value).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 转换字段类型为.NET格式
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private static DataTable ConvertOracleTableToDotNetTable(DataTable table)
        {
            // Creates an empty copy of the schema with numeric types swapped by GetDataType, then
            // merges the original rows in so each value is converted to its new column type.
            // Column names, captions and the table name carry over.
            DataTable tmp = new DataTable();
            foreach (DataColumn col in table.Columns)
            {
                DataColumn tmpCol = new DataColumn();
                tmpCol.DataType = GetDataType(col.DataType);
                tmpCol.ColumnName = col.ColumnName;
                tmpCol.Caption = col.Caption;
                tmp.Columns.Add(tmpCol);
            }
            tmp.TableName = table.TableName;
            // Every source column already exists in tmp, so MissingSchemaAction.Ignore drops
            // nothing here.
            tmp.Merge(table, false, MissingSchemaAction.Ignore);

            return tmp;
        }

        /// <summary>
        /// 获取字段类型
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private static System.Type GetDataType(System.Type dataType)
        {
            // Double, Int32, Int16 and Int64 map to Decimal, and every other type, such as Decimal
            // or DateTime, is returned unchanged. Example: a column that is Int32 in one query and
            // Decimal in the other ends up Decimal in both.
            switch (dataType.ToString())
            {
                case "System.Double":
                    return System.Type.GetType("System.Decimal");
                case "System.Int32":
                    return System.Type.GetType("System.Decimal");
                case "System.Int16":
                    return System.Type.GetType("System.Decimal");
                case "System.Int64":
                    return System.Type.GetType("System.Decimal");
                default:
                    return dataType;
            }
        }
    }
}
