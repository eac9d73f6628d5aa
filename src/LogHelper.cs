/*
 * Appends timestamped UTF-8 lines to send and receive log files in the application's startup
 * directory. Each write first asks FilterContent whether the message is a recurring connection,
 * Oracle or stream-format error and drops it if so. It then optionally prunes old logs through
 * DeleteFiles, opens the file, seeks to its end and appends one line. Every failure is caught and
 * ignored, so logging never throws to the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
namespace SocketTransfer.SDK
{
    /// <summary>
    /// 轻量级日志系统
    /// </summary>
    public class LogHelper
    {
        //程序路径
        public static string path = Application.StartupPath;


        /// <summary>
        /// 写发送日志
        /// </summary>
        /// <param name="LogData">存入数据</param>
        /// <param name="LogName">日志名</param>
        /// <param name="IsDeleteFile">false不删除日志</param>
        public static void WriteSendLog(string LogData, string LogName = "", bool IsDeleteFile = false)
        {
            // Any exception, including one from FilterContent on a null LogData, ends in the empty
            // catch below.
            try
            {
                //如果错误代码过多，拒绝记录
                if (FilterContent(LogData))
                {
                    return;
                }
                //删除老的日志文件
                if (IsDeleteFile)
                {
                    // Passing -10 removes matching send logs last written before midnight ten days
                    // ago.
                    DeleteFiles("日志_Send*.log", path, -10);
                }
                //日志名
                LogName = (!string.IsNullOrEmpty(LogName) ? LogName : "日志_Send" + System.DateTime.Now.ToString("yyyyMMddHHmmss")) + ".log";
                //日志路径
                string FilePath = Path.Combine(path, LogName);
                // Without a LogName the file is named down to the second, so calls within one
                // second share a file and later calls start a new one; a supplied LogName always
                // gets ".log" appended. OpenOrCreate plus the seek below appends to an existing
                // file instead of overwriting it.
                using (FileStream LogFile = new FileStream(FilePath, FileMode.OpenOrCreate))
                {
                    //日志文件指针到结尾
                    LogFile.Seek(0, SeekOrigin.End);
                    // Each line is DateTime.Now in the current culture's default format, a colon,
                    // the message and CRLF.
                    Byte[] DataByte = new UTF8Encoding().GetBytes(System.DateTime.Now + ":" + LogData + "\r\n");
                    LogFile.Write(DataByte, 0, DataByte.Length);
                    LogFile.Flush();
                    LogFile.Close();
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// 写接受日志
        /// </summary>
        /// <param name="LogData">存入数据</param>
        /// <param name="LogName">日志名</param>
        /// <param name="IsDeleteFile">false不删除日志</param>
        public static void WriteReceiveLog(string LogData, string LogName = "", bool IsDeleteFile = false)
        {
            // Same steps as WriteSendLog, with the receive prefix used both in the pruning pattern
            // and in the default file name.
            try
            {
                //如果错误代码过多，拒绝记录
                if (FilterContent(LogData))
                {
                    return;
                }
                //删除老的日志文件
                if (IsDeleteFile)
                {
                    DeleteFiles("日志_Receive*.log", path, -10);
                }
                //日志名
                LogName = (!string.IsNullOrEmpty(LogName) ? LogName : "日志_Receive" + System.DateTime.Now.ToString("yyyyMMddHHmmss")) + ".log";
                //日志路径
                string FilePath = Path.Combine(path, LogName);
                using (FileStream LogFile = new FileStream(FilePath, FileMode.OpenOrCreate))
                {
                    //日志文件指针到结尾
                    LogFile.Seek(0, SeekOrigin.End);
                    Byte[] DataByte = new UTF8Encoding().GetBytes(System.DateTime.Now + ":" + LogData + "\r\n");
                    LogFile.Write(DataByte, 0, DataByte.Length);
                    LogFile.Flush();
                    LogFile.Close();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 删除文件夹中的文件
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FilePath"></param>
        /// <param name="DeleteDays"></param>
        public static void DeleteFiles(string FileName, string FilePath = "", int DeleteDays = -2)
        {
            //删除日志
            try
            {
                // An empty FilePath falls back to the startup path; the cutoff is today's midnight
                // shifted by DeleteDays, so the default -2 deletes files last written before
                // midnight two days ago.
                FilePath = FilePath == "" ? path : FilePath;
                DirectoryInfo di = new DirectoryInfo(FilePath);
                // Only the top directory is searched, with FileName as a wildcard pattern; the
                // first failing Delete ends the loop, and the error is ignored.
                FileInfo[] fi = di.GetFiles(FileName, SearchOption.TopDirectoryOnly);
                foreach (FileInfo fileInfo in fi)
                {
                    if (fileInfo.LastWriteTime < DateTime.Now.Date.AddDays(DeleteDays))
                    {
                        fileInfo.Delete();
                    }

                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 过滤信息
        /// </summary>
        /// <param name="Content"></param>
        /// <returns></returns>
        public static bool FilterContent(string Content)
        {
            //过滤一些错误
            if (Content.StartsWith("远程主机强迫关闭了一个现有的连接") ||
                Content.ToUpper().Contains("ORA-01033") ||
                Content.StartsWith("由于目标计算机积极拒绝，无法连接") ||
                Content.ToUpper().Contains("ORA-01089") ||
                Content.ToUpper().Contains("ORA-02067") ||
                Content.ToUpper().Contains("ORA-03113") ||
                Content.ToUpper().Contains("ORA-03114") ||
                Content.ToUpper().Contains("ORA-03135") ||
                Content.ToUpper().Contains("ORA-12514") ||
                Content.ToUpper().Contains("ORA-12520") ||
                Content.ToUpper().Contains("ORA-12528") ||
                Content.ToUpper().Contains("ORA-12541") ||
                Content.ToUpper().Contains("ORA-12547") ||
                Content.ToUpper().Contains("ORA-12571") ||
                Content.ToUpper().Contains("ORA-12170") ||
                Content.StartsWith("由于连接方在一段时间后没有正确答复或连接的主机没有反应") ||
                Content.StartsWith("在某个线程上创建的控件不能成为在另一个线程上创建的控件的父级") ||
                  Content.Contains("输入流是无效的二进制格式。开始内容(以字节为单位)是:") ||
                  Content.Contains("二进制流“0”不包含有效的 BinaryHeader。这可能是由于无效流，或由于在序列化和反序列化之间的对象版本更改。"))
            {
                // True tells the writers to skip the entry. The checks cover connection-failure
                // texts matched at the start, Oracle error codes found anywhere after ToUpper, so
                // case does not matter, a cross-thread control message, and BinaryFormatter's
                // invalid-stream messages.
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
