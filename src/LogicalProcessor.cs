/*
 * Base type for package, core and thread objects. It holds an id and a GROUP_AFFINITY and can pin
 * the calling OS thread to that affinity through SetThreadGroupAffinity. Only GroupAffinity is a
 * data member, so Id is left out of the data-contract output. The affinity in effect before the
 * first successful SetAffinity is kept in static state shared by all instances, so ResetAffinity
 * on any instance restores it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common
{
    [KnownType(typeof(CpuPackage))]
    [KnownType(typeof(CpuCore))]
    [KnownType(typeof(CpuThread))]
    [KnownType(typeof(GROUP_AFFINITY))]
    [DataContract]
    public abstract class LogicalProcessor : ILogicalProcessor
    {
        /// <summary>
        /// Both statics are shared by all instances. The first captures the pre-pinning affinity
        /// once; the second receives the previous affinity on every successful SetAffinity.
        /// </summary>
        protected static GROUP_AFFINITY _originalgroupAffinity;
        protected static GROUP_AFFINITY _savedgroupAffinity;
        protected GROUP_AFFINITY _groupAffinity;
        protected uint _id;
        /// <summary>
        /// Cleared only after the first successful SetAffinity and never set again, so the original
        /// affinity is captured once per process.
        /// </summary>
        private static bool firstCall = true;

        protected LogicalProcessor()
        {
        }

        protected LogicalProcessor(uint id, GROUP_AFFINITY groupAffinity)
        {
            _groupAffinity = groupAffinity;
            _id = id;
        }

        protected LogicalProcessor(LogicalProcessor lp)
        {
            _groupAffinity = lp.GroupAffinity;
            _id = lp._id;
        }

        public uint Id { get { return _id; } set { _id = value; } }

        [DataMember]
        public GROUP_AFFINITY GroupAffinity { get { return _groupAffinity; } set { _groupAffinity = value; } }

        [DllImport("C:\\Windows\\System32\\kernel32.dll", SetLastError = true)]
        private static extern bool SetThreadGroupAffinity(IntPtr hThread, ref GROUP_AFFINITY groupAffinity, ref GROUP_AFFINITY previousGroupAffinity);

        [DllImport("C:\\Windows\\System32\\kernel32.dll")]
        static extern IntPtr GetCurrentThread();
        private GROUP_AFFINITY discardedGroupAffinity;

        public bool SetAffinity()
        {
            try
            {
                // The pinning applies to the OS thread running this code, which GetCurrentThread
                // returns as a pseudo-handle, hence the BeginThreadAffinity and EndThreadAffinity
                // bracket.
                Thread.BeginThreadAffinity();
                // On failure, the Win32 error code and its message are logged and false is
                // returned, leaving firstCall unchanged.
                if (!SetThreadGroupAffinity(GetCurrentThread(), ref _groupAffinity, ref _savedgroupAffinity))
                {
                    var lastError = Marshal.GetLastWin32Error();
                    Win32Exception e = new Win32Exception(lastError);
                    Logger.Write("SetThreadGroupAffinity error: " + lastError + ", " + e.Message);
                    Thread.EndThreadAffinity();
                    return false;
                }

                if (firstCall)
                {
                    //Save the original so we can restore to it during TPM tests
                    _originalgroupAffinity = _savedgroupAffinity;
                }
                firstCall = false;
                Thread.EndThreadAffinity();
            }
            catch (OverflowException e)
            {
                Logger.Write(string.Format("OverflowException, Thread.BeginThreadAffinity, error = {0} : Type={2}: Stacktrace: {1} ", e.Message, e.StackTrace, e.GetType().FullName));
                return false;
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Thread.BeginThreadAffinity, error = {0} : Type={2}: Stacktrace: {1} ", e.Message, e.StackTrace, e.GetType().FullName));
                return false;
            }

            return true;
        }

        public bool ResetAffinity()
        {
            Thread.BeginThreadAffinity();
            IntPtr threadHandle = GetCurrentThread();
            // A zero mask means no SetAffinity has succeeded yet, so there is nothing to restore
            // and false is returned.
            if (_originalgroupAffinity.Mask == 0)
            {
                Thread.EndThreadAffinity();
                return false;
            }

            if (!SetThreadGroupAffinity(threadHandle, ref _originalgroupAffinity, ref discardedGroupAffinity))
            {
                var lastError = Marshal.GetLastWin32Error();
                Win32Exception e = new Win32Exception(lastError);
                Logger.Write("ResetAffinity error: " + lastError + ", " + e.Message);
                Thread.EndThreadAffinity();
                return false;
            }
            // Zeroing the saved mask marks the thread as restored; the original stays for later
            // resets.
            _savedgroupAffinity.Mask = 0;
            Thread.EndThreadAffinity();
            return true;
        }
    }
}
