/*
 * Tests ScanUpdateHelper.UpLoad, the WeChat token and template calls, CommonHelper.ConnectState
 * and the process helpers, using an HTTP server at Support.StandIn.Url and the database from
 * Support.Exchange. Each upload test seeds HIGHWAY_EXCHANGE tables under a fresh service-area
 * code, runs the upload under en-US, and keeps only the received lines that contain that code.
 * Each upload line reads "<header> CheckCode=<hex>: <payload> => <answer>", and the answer ends
 * with the same check code. Requests to the WeChat API host are redirected to the same server by a
 * prefix registered in the static constructor.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using SocketTransfer.SDK;
using Xunit;

namespace SocketTransfer.SDK.Tests
{
    /// <summary>扫码上传、微信、网络与进程：移动服务平台与微信接口由 stubs/ServiceStandIn 代替</summary>
    public class ServiceTests
    {
        private readonly OracleHelper exchange = Support.Exchange();
        /// <summary>
        /// A new code per test instance keeps one test's rows and uploads apart from the others'.
        /// </summary>
        private readonly string code = Support.UniqueCode();

        public ServiceTests() { Support.NewLogFolder(); }

        /// <summary>把 api.weixin.qq.com 的请求转到本机替身（调用方的做法）</summary>
        private class ToStandIn : IWebRequestCreate
        {
            /// <summary>
            /// Keeps the path and query, and replaces scheme and host with the local server's URL.
            /// </summary>
            public WebRequest Create(Uri uri) { return WebRequest.Create(Support.StandIn.Url + uri.PathAndQuery); }
        }

        static ServiceTests()
        {
            // RegisterPrefix is process-wide, so once this class is first used, every WebRequest
            // to that prefix goes to the local server.
            WebRequest.RegisterPrefix("https://api.weixin.qq.com/", new ToStandIn());
        }

        /// <summary>
        /// Builds an Oracle TO_DATE literal whose pattern matches the C# format string, so the
        /// seeded dates are read back as written.
        /// </summary>
        private static string Date(DateTime time) { return "TO_DATE('" + time.ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')"; }

        /// <summary>区域设置不影响查询：en-US 的日期不是年在前，且带 AM/PM</summary>
        private void UpLoadInEnglish(int dataType, string url)
        {
            // The culture is restored in finally, so a failing upload does not leave en-US on the
            // thread for later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try { ScanUpdateHelper.UpLoad(dataType, exchange, url); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        private string[] Uploads()
        {
            return Support.StandIn.Received.Where(l => l.Contains(code)).ToArray();
        }

        private (DateTime start, DateTime end) Shops()
        {
            // end is now cut to whole seconds, and start is midnight of the same day: 14:05:07.83
            // gives end 14:05:07 and start 00:00:00.
            DateTime now = DateTime.Now, end = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)), start = end.Date;
            // The table is emptied first. Shop 101 has data, 102 is valid but has none, and 103
            // has 0 in its last column.
            exchange.ExecuteSqlTran(new[]
            {
                "DELETE FROM HIGHWAY_EXCHANGE.T_SHOPMESSAGE",
                "INSERT INTO HIGHWAY_EXCHANGE.T_SHOPMESSAGE VALUES ('" + code + "', '101', 1)",
                "INSERT INTO HIGHWAY_EXCHANGE.T_SHOPMESSAGE VALUES ('" + code + "', '102', 1)",   // 没有数据的门店
                "INSERT INTO HIGHWAY_EXCHANGE.T_SHOPMESSAGE VALUES ('" + code + "', '103', 0)"    // 无效门店
            });
            return (start, end);
        }

        [Fact]
        public void UpLoad3001PostsTheShopsSalesWithTheirCheckCode()
        {
            var (start, end) = Shops();
            // Commodity codes reuse the unique code with its first character replaced, so they
            // stay unique too.
            string cola = "C" + code.Substring(1), water = "W" + code.Substring(1), juice = "J" + code.Substring(1);
            // Cola is sold at the end of the period and juice exactly at its start, both in
            // T_COMMODITYSALE_NEW; water is in T_COMMODITYSALE. All three are expected in one
            // upload.
            exchange.ExecuteSqlTran(new[]
            {
                "INSERT INTO HIGHWAY_EXCHANGE.T_TRANSFER_SALE (TRANSFER_ID, SERVERPARTCODE, SHOPCODE, STARTDATE, ENDDATE) VALUES (1, '" + code + "', '101', " + Date(start) + ", " + Date(end) + ")",
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYEX VALUES ('" + code + "', '" + cola + "', 'COLA')",
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYEX VALUES ('" + code + "', '" + water + "', 'WATER')",
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYSALE_NEW VALUES (1, '" + cola + "', 2, 7, " + Date(end) + ")",
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYEX VALUES ('" + code + "', '" + juice + "', 'JUICE')",
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYSALE_NEW VALUES (3, '" + juice + "', 1, 3, " + Date(start) + ")",   // 时段开始时的销售
                "INSERT INTO HIGHWAY_EXCHANGE.T_COMMODITYSALE VALUES (2, " + Date(start) + ", " + Date(end) + ", '" + code + "', '101', '" + water + "', 3, 6.5)"
            });

            // Data type 3001 is logged as CommoditySale_New.
            UpLoadInEnglish(3001, Support.StandIn.Url);

            string upload = Uploads().Single();
            // The payload is code|shop|start|end followed by comma-joined NAME^a^b items, in the
            // order COLA, JUICE, WATER; Length counts its characters.
            string sale = code + "|101|" + start.ToString("yyyyMMddHHmmss") + "|" + end.ToString("yyyyMMddHHmmss") + "|COLA^2^7,JUICE^1^3,WATER^3^6.5";
            Assert.StartsWith("ScanCodeUpdate CommoditySale_New 1/1 Length=" + sale.Length + " RowCount=1 RecordCount=1 CheckCode=", upload);
            Assert.Contains(": " + sale + " => ", upload);
            // The 16-hex-digit check code in the header must also end the line, as the server's
            // answer.
            Assert.Matches("CheckCode=([0-9A-F]{16}): .* => \\1$", upload);
        }

        [Fact]
        public void UpLoadOfEndAccountsPostsEachWithItsPersonSales()
        {
            var (start, end) = Shops();
            // An account with a person sale for machine 01 in the _NEW tables, and a plain
            // T_ENDACCOUNT row for machine 02.
            exchange.ExecuteSqlTran(new[]
            {
                "INSERT INTO HIGHWAY_EXCHANGE.T_ENDACCOUNT_NEW VALUES (5, " + Date(start) + ", " + Date(end) + ", '" + code + "', '101', '01', 'P1', 3, 4, 20, 0, 10, 0, 0, 0, 20, 1, 'WECHATPAY:6,ALIPAY:4', 'E1', NULL)",
                "INSERT INTO HIGHWAY_EXCHANGE.T_PERSONSELL_NEW VALUES (7, '" + code + "', '101', '01', " + Date(start) + ", " + Date(end) + ", 'S1', 3, 4, 20, 0, 10, 0, 0, 0, 20, 'WECHATPAY:6', 'E1')",
                "INSERT INTO T_ENDACCOUNT (ENDACCOUNT_ID, ENDACCOUNT_STARTDATE, ENDACCOUNT_DATE, SERVERPARTCODE, SHOPCODE, MACHINECODE, ENDPERSONCODE, TICKETCOUNT, TOTALCOUNT, TOTALSELLAMOUNT, TOTALOFFAMOUNT, CASH, CREDITCARD, TICKETBILL, VIPPERSON, COSTBILL, OTHERPAY, CASHPAY, FLAG) VALUES (6, " + Date(start) + ", " + Date(end) + ", '" + code + "', '101', '02', 'P2', 1, 1, 5, 0, 5, 0, 0, 0, 0, 0, 5, 2)"
            });

            UpLoadInEnglish(3002, Support.StandIn.Url);

            string[] uploads = Uploads();
            string times = start.ToString("yyyyMMddHHmmss") + "|" + end.ToString("yyyyMMddHHmmss");
            Assert.Equal(2, uploads.Length);
            Assert.Contains("EndAccount 1/2 Length=", uploads[0]);
            // The pay string WECHATPAY:6,ALIPAY:4 appears as separate numeric fields, 6 and 4, and
            // the person sale follows after "Personsell:".
            Assert.Contains(": 5|" + times + "|" + code + "|101|01|P1|3|4|20|0|10|0|6|0|0|4|20|1 Personsell: 7|" + code + "|101|01|" + times + "|S1|3|4|20|0|10|6|0|0|0|0|20|S1 => received 1/2", uploads[0]);
            // The account without a person sale has no Personsell part.
            Assert.Contains(": 6|" + times + "|" + code + "|101|02|P2|1|1|5|0|5|0|0|0|0|0|5|2 => ", uploads[1]);
            Assert.Matches("CheckCode=([0-9A-F]{16}): .* => \\1$", uploads[1]);
        }

        [Fact]
        public void UpLoadFailuresGoToTheSendLog()
        {
            Shops();
            exchange.ExcuteSql("INSERT INTO HIGHWAY_EXCHANGE.T_ENDACCOUNT_NEW (ENDACCOUNT_ID, STARTDATE, ENDDATE, SERVERPARTCODE, SHOPCODE) VALUES (1, SYSDATE, SYSDATE, '" + code + "', '101')");

            // Port 9 on loopback gets no answer here, so the failure and its data type go to the
            // day's 日志_ScanUpdate log.
            UpLoadInEnglish(3002, "http://127.0.0.1:9");

            Assert.Contains("自动扫码上传失败:(3002)", Support.Logs("日志_ScanUpdate" + DateTime.Now.ToString("yyyyMMdd") + ".log"));
        }

        [Fact]
        public void GetAccessFillsTheTextBoxesAndHttpPostSendsATemplateMessage()
        {
            TextBox token = new TextBox(), lastTime = new TextBox(), getTime = new TextBox();

            // The three boxes receive the token, the expires-in value 7200 and the time it was
            // fetched.
            CommonHelper.GetAccess("wx0123456789", "secret", token, lastTime, getTime);

            Assert.Matches("^[0-9A-F]{32}$", token.Text);
            Assert.Equal("7200", lastTime.Text);
            Assert.True(DateTime.Now - DateTime.Parse(getTime.Text) < TimeSpan.FromMinutes(1));

            string url = "https://api.weixin.qq.com/cgi-bin/message/template/send?access_token=";
            // The server answers errcode 0 for the issued token and 40001 for an unknown one.
            Assert.Contains("\"errcode\": 0", CommonHelper.HttpPost(url + token.Text, "{\"touser\":\"o1\",\"template_id\":\"t1\",\"data\":{}}"));
            Assert.Contains("\"errcode\": 40001", CommonHelper.HttpPost(url + "unknown", "{}"));
        }

        [Fact]
        public void GetAccessErrorAnswerGoesToTheSendLog()
        {
            TextBox token = new TextBox(), lastTime = new TextBox(), getTime = new TextBox();

            // An empty appid leaves the token box empty and writes the error code and reason to
            // the send log.
            CommonHelper.GetAccess("", "secret", token, lastTime, getTime);

            Assert.Equal("", token.Text);
            Assert.Contains("错误代码：41002，错误原因：appid missing", Support.Logs("日志_Send*.log"));
        }

        [Fact]
        public void ConnectStateIsTrueOnlyForAnOkAnswer()
        {
            // Only an OK answer counts; a missing path and a closed port both give false.
            Assert.True(CommonHelper.ConnectState(Support.StandIn.Url + "/cgi-bin/token"));
            Assert.False(CommonHelper.ConnectState(Support.StandIn.Url + "/nothing"));
            Assert.False(CommonHelper.ConnectState("http://127.0.0.1:9/"));
        }

        private static bool Eventually(Func<bool> condition)
        {
            // Tries up to 50 times at 100 ms intervals, about five seconds, then returns one final
            // check.
            for (int i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void ProcessesAreFoundStartedAndKilledByTheirExeName()
        {
            // Linux 下：一个名为 .exe 的本机程序（yes 不需要参数就一直运行），从测试目录启动
            const string name = "stproc.exe";
            // Copying /usr/bin/yes under a .exe name gives a process that runs until killed, so
            // the helpers are matched by file name.
            File.Copy("/usr/bin/yes", name, true);
            Assert.False(CommonHelper.ProcessExists(name));

            CommonHelper.StartProc(name);
            Assert.True(Eventually(() => CommonHelper.ProcessExists(name)));
            // The process name lacks the .exe, hence "stproc".
            Process first = Process.GetProcessesByName("stproc").Single();

            // Starting again through the array overload must end the first process and leave a new
            // one running.
            CommonHelper.StartProc(new[] { name });
            Assert.True(Eventually(() => first.HasExited && CommonHelper.ProcessExists(name)));

            CommonHelper.KillProc(name);
            Assert.True(Eventually(() => !CommonHelper.ProcessExists(name)));

            CommonHelper.StartProc(name);
            Assert.True(Eventually(() => CommonHelper.ProcessExists(name)));
            CommonHelper.KillProc(new[] { name });
            Assert.True(Eventually(() => !CommonHelper.ProcessExists(name)));
        }
    }
}
