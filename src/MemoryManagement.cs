/*
 * Forces a full garbage collection and then, on Windows NT platforms, calls
 * SetProcessWorkingSetSize with -1 for both sizes, which Win32 treats as a request to trim the
 * process working set.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// 智能内存管理 特制 -1 -1 用于跑的内存 可以清除无用内存 
    /// </summary>
    public class MemoryManagement
    {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minSize, IntPtr maxSize);

        //回收
        public static void GarbageCollect()
        {
            // The second Collect reclaims objects released by finalizers that ran during
            // WaitForPendingFinalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        //手动释放
        public static void FlushMemory()
        {
            GarbageCollect();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }
    }
}
