// Stand-in (not the product's code) for two servers that can't be had here, on 127.0.0.1 at
// the port given when it starts (`mono ServiceStandIn.exe PORT`, or new ServiceStandIn(port)):
//  - the mobile service platform's POST /MobileServicePlatform/Handler/handler_ajax.ashx with
//    action_type=ScanCodeUpdate, as ScanUpdateHelper sends it: it prints each part, keeps the
//    parts of one upload and, at the last one, answers the CheckCode when the MD5 of the parts
//    matches it;
//  - WeChat's API: GET /cgi-bin/token and POST /cgi-bin/message/template/send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace SocketTransfer.StandIn
{
    public class ServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> parts = new List<string>();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private int messageId;

        /// <summary>Each scan-code part received, with its answer</summary>
        public readonly List<string> Received = new List<string>();

        public ServiceStandIn(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public static void Main(string[] args)
        {
            using (ServiceStandIn standIn = new ServiceStandIn(int.Parse(args[0])))
            {
                Console.WriteLine("Service stand-in listening on " + standIn.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer;
                lock (parts)
                {
                    answer = Answer(context.Request.HttpMethod.ToUpperInvariant(), context.Request.Url.AbsolutePath,
                                    HttpUtility.ParseQueryString(context.Request.Url.Query), body, out int status);
                    context.Response.StatusCode = status;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = answer.StartsWith("{") ? "application/json" : "text/plain";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status)
        {
            status = 200;
            if (method == "POST" && path == "/MobileServicePlatform/Handler/handler_ajax.ashx")
            {
                System.Collections.Specialized.NameValueCollection form = HttpUtility.ParseQueryString(body);
                return form["action_type"] == "ScanCodeUpdate" ? ScanCodeUpdate(form["action_data"] ?? "") : "unknown action_type";
            }
            if (method == "GET" && path == "/cgi-bin/token")
            {
                if (string.IsNullOrEmpty(query["appid"])) return Error(41002, "appid missing");
                if (string.IsNullOrEmpty(query["secret"])) return Error(41004, "appsecret missing");
                if (query["grant_type"] != "client_credential") return Error(40002, "invalid grant_type");
                // A token here is the MD5 hex of appid, secret and the current clock ticks, and it
                // stays valid until the process ends. WeChat's tokens lapse after expires_in
                // seconds.
                string token = Md5Hex(query["appid"] + ":" + query["secret"] + ":" + DateTime.Now.Ticks);
                tokens.Add(token);
                return new JObject { ["access_token"] = token, ["expires_in"] = 7200 }.ToString();
            }
            if (method == "POST" && path == "/cgi-bin/message/template/send")
            {
                if (!tokens.Contains(query["access_token"] ?? "")) return Error(40001, "invalid credential");
                // A send succeeds whenever the token is known and the body parses as any JSON.
                // WeChat also checks fields such as touser and template_id, which are never read
                // here.
                try { JObject.Parse(body); }
                catch (Exception) { return Error(47001, "data format error"); }
                return new JObject { ["errcode"] = 0, ["errmsg"] = "ok", ["msgid"] = ++messageId }.ToString();
            }
            status = 404;
            return "not found";
        }

        private string ScanCodeUpdate(string actionData)
        {
            System.Collections.Specialized.NameValueCollection data = HttpUtility.ParseQueryString(actionData);
            string kind = data["CommoditySale_New"] != null ? "CommoditySale_New" : "EndAccount";
            int index = int.Parse(data["ScanIndex"] ?? "0"), count = int.Parse(data["ScanCount"] ?? "0");
            if (index == 1) parts.Clear();
            parts.Add(data[kind]);
            string answer = "received " + index + "/" + count;
            if (index >= count)
            {
                string code = Md5Hex(string.Join(",", parts), 4, 8);
                answer = code == data["CheckCode"] ? code : "check code mismatch: " + code;
            }
            string line = string.Format("ScanCodeUpdate {0} {1}/{2} Length={3} RowCount={4} RecordCount={5} CheckCode={6}: {7}{8} => {9}",
                kind, index, count, data["Length"], data["RowCount"], data["RecordCount"], data["CheckCode"], data[kind],
                data["Personsell"] == null ? "" : " Personsell: " + data["Personsell"], answer);
            Console.WriteLine(line);
            Received.Add(line);
            return answer;
        }

        private static string Error(int code, string message)
        {
            return new JObject { ["errcode"] = code, ["errmsg"] = message }.ToString();
        }

        private static string Md5Hex(string text, int offset = 0, int length = 16)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return string.Concat(hash.Skip(offset).Take(length).Select(b => b.ToString("X2")));
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
