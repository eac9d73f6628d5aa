/*
 * Checks LogHelper's log writing, message filtering and deletion of old files in the folder at
 * LogHelper.path, together with CommonHelper.ObjectEmpty and MemoryManagement's collection calls.
 * Each test starts with Support.NewLogFolder and reads the written files back from disk.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SocketTransfer.SDK;
using Xunit;

namespace SocketTransfer.SDK.Tests
{
    /// <summary>日志、参数判空与内存回收</summary>
    public class LogAndMemoryTests
    {
        public LogAndMemoryTests() { Support.NewLogFolder(); }

        [Fact]
        public void LogsAppendTimedLinesToTheirFiles()
        {
            LogHelper.WriteSendLog("发送一");
            LogHelper.WriteSendLog("发送二", "日志_Custom");
            LogHelper.WriteSendLog("发送三", "日志_Custom");
            LogHelper.WriteReceiveLog("接收一");

            // The default send log matches 日志_Send*.log, and a named log goes to that name plus
            // .log; each line ends with ":" and the message.
            Assert.Contains(":发送一\r\n", Support.Logs("日志_Send*.log"));
            string[] custom = File.ReadAllLines(Path.Combine(LogHelper.path, "日志_Custom.log"));
            // The second write is appended after the first rather than replacing it.
            Assert.EndsWith(":发送二", custom[0]);
            Assert.EndsWith(":发送三", custom[1]);
            Assert.Contains(":接收一", Support.ReceiveLog());
        }

        [Theory]
        [InlineData("ORA-03113: end-of-file on communication channel", true)]
        [InlineData("ora-12541: TNS:no listener", true)]
        [InlineData("远程主机强迫关闭了一个现有的连接。", true)]
        [InlineData("数据库连接：远程主机强迫关闭了一个现有的连接。", false)]
        [InlineData("ORA-00001: unique constraint violated", false)]
        public void FilteredMessagesAreNotLogged(string message, bool filtered)
        {
            // ORA-03113 and lower-case ora-12541 are filtered, and so is the connection-closed
            // text on its own, but not after a prefix; a filtered message never reaches the
            // receive log.
            Assert.Equal(filtered, LogHelper.FilterContent(message));

            LogHelper.WriteReceiveLog(message);

            Assert.Equal(!filtered, Support.ReceiveLog().Contains(message));
        }

        /// <summary>
        /// The file is dated an hour before the midnight that begins the day daysAgo days back:
        /// with daysAgo 3, that is 23:00 four calendar days ago.
        /// </summary>
        private static string OldFile(string name, int daysAgo)
        {
            string file = Path.Combine(LogHelper.path, name);
            File.WriteAllText(file, "x");
            File.SetLastWriteTime(file, DateTime.Now.Date.AddDays(-daysAgo).AddHours(-1));
            return file;
        }

        [Fact]
        public void DeleteFilesRemovesOnlyMatchingFilesOlderThanTheDays()
        {
            string old = OldFile("a.txt", 3), recent = OldFile("b.txt", 1), other = OldFile("c.log", 3);

            // Only *.txt files past the -2 day limit go; the equally old .log file stays because
            // it does not match the pattern.
            LogHelper.DeleteFiles("*.txt", LogHelper.path, -2);

            Assert.Equal(new[] { false, true, true }, new[] { File.Exists(old), File.Exists(recent), File.Exists(other) });
        }

        [Fact]
        public void WritingWithIsDeleteFileDropsLogsOlderThanTenDays()
        {
            string old = OldFile("日志_Send20200101000000.log", 11), kept = OldFile("日志_Send20200102000000.log", 9);

            // Passing true deletes, while writing, the send log that is 11 days old and keeps the
            // one that is 9 days old.
            LogHelper.WriteSendLog("新日志", "", true);

            Assert.Equal(new[] { false, true }, new[] { File.Exists(old), File.Exists(kept) });
        }

        [Fact]
        public void ObjectEmptyIsFalseWhenAnyParameterIsEmpty()
        {
            // True only when every item has content; one empty or null item gives false.
            Assert.True(CommonHelper.ObjectEmpty(new[] { "a", "b" }));
            Assert.False(CommonHelper.ObjectEmpty(new[] { "a", "" }));
            Assert.False(CommonHelper.ObjectEmpty(new[] { null, "b" }));
        }

        /// <summary>
        /// NoInlining keeps the array's only strong reference inside this frame, so after the
        /// return only the weak reference points at it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference Garbage()
        {
            return new WeakReference(new byte[1024]);
        }

        [Fact]
        public void FlushMemoryCollectsUnreachableObjects()
        {
            WeakReference collected = Garbage();
            MemoryManagement.GarbageCollect();
            Assert.False(collected.IsAlive);

            WeakReference flushed = Garbage();
            MemoryManagement.FlushMemory();
            Assert.False(flushed.IsAlive);
        }
    }
}
