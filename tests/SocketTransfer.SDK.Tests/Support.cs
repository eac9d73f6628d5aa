using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using SocketTransfer.SDK;
using SocketTransfer.StandIn;
using Xunit;

// LogHelper.path 与数据库共享：测试依次执行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SocketTransfer.SDK.Tests
{
    internal static class Support
    {
        private static ServiceStandIn standIn;

        // Mono 的测试宿主里，第一次 HTTP 请求之后 AppSettings 就读不到了：先把设置读出来
        private static readonly string[] exchange = ConfigurationManager.AppSettings["OracleConnStr"].Split(',');
        private static readonly string[] storage = ConfigurationManager.AppSettings["OracleConnStrWeChat"].Split(',');

        static Support()
        {
            RuntimeHelpers.RunClassConstructor(typeof(CommonHelper).TypeHandle);
        }

        /// <summary>每个测试开始时调用：日志写到一个清空的测试目录（调用方设置 LogHelper.path 的方式）</summary>
        public static void NewLogFolder()
        {
            LogHelper.path = Path.Combine(Path.GetTempPath(), "SocketTransfer.SDK.Tests.Logs");
            // Recursive delete clears logs from the previous test, so ReceiveLog only sees the
            // current test's output.
            if (Directory.Exists(LogHelper.path)) Directory.Delete(LogHelper.path, true);
            Directory.CreateDirectory(LogHelper.path);
        }

        /// <summary>接收日志中的全部内容</summary>
        public static string ReceiveLog() { return Logs("日志_Receive*.log"); }

        public static string Logs(string pattern)
        {
            // Only the top level of the folder is searched, and file contents are joined with no
            // separator.
            return string.Concat(Directory.GetFiles(LogHelper.path, pattern).Select(File.ReadAllText));
        }

        /// <summary>App.config 中 OracleConnStr 指向的库（stubs/start.sh 启动的替身）</summary>
        public static OracleHelper Exchange()
        {
            // Each setting needs at least four comma-separated parts, or indexing throws.
            return new OracleHelper(exchange[0], exchange[1], exchange[2], exchange[3]);
        }

        public static OracleHelper Storage()
        {
            return new OracleHelper(storage[0], storage[1], storage[2], storage[3]);
        }

        /// <summary>本次运行独有的服务区码，避免与库中已有的行冲突</summary>
        public static string UniqueCode()
        {
            // The modulo keeps nine digits, for example 1234 becomes "T000001234". The increment
            // gives each call in a run a new code.
            return "T" + (nextCode++ % 1000000000).ToString("D9");
        }

        /// <summary>
        /// Ticks divided by 10000 gives milliseconds, so each run starts from a different value.
        /// </summary>
        private static long nextCode = DateTime.Now.Ticks / 10000;

        /// <summary>移动服务平台与微信接口的替身，在本机空闲端口上运行</summary>
        public static ServiceStandIn StandIn
        {
            get
            {
                if (standIn == null)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    standIn = new ServiceStandIn(port);
                }
                return standIn;
            }
        }
    }
}
