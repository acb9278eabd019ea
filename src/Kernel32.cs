/*
 * Declares P/Invoke entry points into kernel32.dll, loaded from a fixed System32 path, for getting
 * the calling thread's handle and setting its processor affinity mask.
 */
namespace Intel.PVT.Common
{
    using System;
    using System.Runtime.InteropServices;

    public class Kernel32
    {
        [DllImport(
            @"C:\Windows\System32\kernel32.dll",
            EntryPoint = "GetCurrentThread")]
        internal static extern IntPtr GetCurrentThread();

        /// <summary>
        /// Returns the previous affinity mask, or zero on failure. SetLastError lets
        /// Marshal.GetLastWin32Error report the cause.
        /// </summary>
        [DllImport(
            @"C:\Windows\System32\kernel32.dll",
            SetLastError = true,
            EntryPoint = "SetThreadAffinityMask")]
        internal static extern IntPtr SetThreadAffinityMask(IntPtr hThread, IntPtr mask);
    }
}
