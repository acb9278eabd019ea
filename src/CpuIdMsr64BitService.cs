/*
 * Starts a 64-bit helper executable and talks to it over a WCF named-pipe duplex channel, which
 * PipeService creates lazily. The first read of PipeService runs Initialize. Initialize acts only
 * when the host executable has one of the checked names and the first WMI processor ID matches one
 * of the five CPUID_EAX_* values. It then kills running copies, clears a registry signal key,
 * launches the helper, polls for the key the helper writes, and opens the channel. The attempt
 * counter and channel are static and shared, so CloseService must run before another
 * initialization can happen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Intel.PVT.Common.Interfaces;
using Microsoft.Win32;
using System.ServiceModel;

namespace Intel.PVT.Common
{
    public class CpuIdMsr64BitService
    {
        /// <summary>
        /// Counts initialization tries. Once nonzero, PipeService returns the current channel,
        /// which may be null, without retrying until CloseService resets it to 0.
        /// </summary>
        private static int _initializeAttempts = 0;

        public static bool ErrorReadingFrom64BitAppOccurred = false;

        public static bool Was64BitAppInitialized = false;



        const string MAIN_APP_SIGNAL_REGISTRY_PATH = @"Software\Intel\CpuIdMsrAppServiceSignal";
        static ICpuIdMsr64Bit _pipeService;

        private const uint CPUID_EAX_SANDYBRIDGE_EP = 0x206D;
        private const uint CPUID_EAX_IVYBRIDGE_EP = 0x306E;
        private const uint CPUID_EAX_HASWELL_EP = 0x306F;
        private const uint CPUID_EAX_BROADWELL_EP = 0x406F;
        private const uint CPUID_EAX_SKYLAKE_EP = 0x5065;


        public static ICpuIdMsr64Bit PipeService
        {
            get
            {
                // Any earlier attempt, successful or not, ends the lookup here, so after a failed
                // launch every later read returns null.
                if (_initializeAttempts > 0)
                {
                    return _pipeService;
                }
                else if (_pipeService == null)
                {
                    try
                    {
                        // Incremented before Initialize, so an exception or an early return still
                        // counts as the single attempt.
                        _initializeAttempts++;
                        Initialize();
                    }
                    catch (Exception ex)
                    {
                        Logger.Write("Failed to initialize the CpuIdMsr64bitApp, msg = " + ex.Message, "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
                        return null;
                    }
                }

                return _pipeService;
            }
        }

        static void Initialize()
        {
            // Both checks compare the current process's main module name; in any other host the
            // helper is never launched and the channel stays null.
            if (IsOqmt() || IsTvt())
            {
                if (IsEpProcessor())
                {
                    // Set before the launch, so it stays true even if the helper never signals
                    // that it is ready.
                    Was64BitAppInitialized = true;
                    Kill64BitApp();
                    // Removes any leftover signal key, so only a key written by this launch can
                    // satisfy the readiness poll; a missing key does not throw.
                    DeleteRegistryKey();
                    
                    // The helper's path is relative to the folder of the executing assembly;
                    // output and error are redirected and no window is created.
                    ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"CpuIdMsr64BitApp\CpuIdMsr64bitApp.exe"))
                    {
                        UseShellExecute=false,
                        LoadUserProfile=false,
                        RedirectStandardOutput=true,
                        RedirectStandardError=true,
                        WindowStyle=ProcessWindowStyle.Minimized,
                        CreateNoWindow=true
                    };

                    Process theProcess = new Process
                    {
                        StartInfo = startInfo,
                        EnableRaisingEvents = true
                    };

                    theProcess.Start();

                    Logger.Write("Started the CpuIdMsr64BitApp", "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);

                    //Sometimes watching for the new process to start with 
                    //Exited/Disposed events didn't catch when the app quit for some reason so this way we don't have to worry about it.
                    //Plus we want to wait for the app to signal it's service is ready anyway.
                    if (!CpuIdMsr64BitServiceStarted())
                    {
                        // Close frees this Process object without stopping the helper; the channel
                        // is never created, so _pipeService stays null.
                        theProcess.Close();

                        Logger.Write("CpuIdMsr64BitApp service didn't start within 10 seconds", "CpuIdMsr64BitService", (int)EntLibLogPriority.Error);
                        return;
                    }
                    theProcess.Close();

                    // Calls on the channel time out after 2 seconds, and the InstanceContext sends
                    // callbacks from the helper to LoggerCallBack.
                    NetNamedPipeBinding netPipeBinding = new NetNamedPipeBinding() { SendTimeout = TimeSpan.FromSeconds(2) };
                    DuplexChannelFactory<ICpuIdMsr64Bit> pipeFactory = new DuplexChannelFactory<ICpuIdMsr64Bit>(new InstanceContext(new LoggerCallBack()), netPipeBinding, new EndpointAddress("net.pipe://localhost/CpuIdMsr"));
                    _pipeService = pipeFactory.CreateChannel();
                    Thread.Sleep(2000);
                    _pipeService.Connect();

                    Logger.Write("Created the named pipe and channel for the CpuIdMsr64BitApp", "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
                }
            }
        }

        /// <summary>
        /// Reads processorID from the first win32_processor instance and parses the four hex digits
        /// that end one character before its end, so an ID ending in 12345 gives 0x1234.
        /// </summary>
        private static bool IsEpProcessor()
        {
            ManagementObjectCollection moc;
            using (ManagementClass mc = new ManagementClass("win32_processor"))
            {
                moc = mc.GetInstances();
            }

            string procId = string.Empty;
            // With no instances, procId stays empty, Substring then throws, and the catch below
            // logs and returns false.
            foreach (ManagementObject mo in moc)
            {
                procId = mo.Properties["processorID"].Value.ToString();
                break;
            }

            uint cpuId;

            try
            {
                cpuId = Convert.ToUInt32(procId.Substring(procId.Length - 5, 4), 16);
            }
            catch (Exception ex)
            {
                Logger.Write("Exception getting CpuId, not launching the CpuIdMsr64BitApp. Msg=" + ex.Message, "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
                return false;
            }


            // A parsed value of zero counts as no CPUID and stops the launch.
            if (cpuId == 0)
            {
                Logger.Write("Failed to get CpuId, not launching the CpuIdMsr64BitApp", "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
                return false;
            }

            bool capable =
                cpuId == CPUID_EAX_SKYLAKE_EP ||
                cpuId == CPUID_EAX_BROADWELL_EP ||
                cpuId == CPUID_EAX_HASWELL_EP ||
                cpuId == CPUID_EAX_IVYBRIDGE_EP ||
                cpuId == CPUID_EAX_SANDYBRIDGE_EP
                ;

            if (!capable)
            {
                Logger.Write("CpuId 0x" + cpuId.ToString("X") + " did not match EP processor, not launching the CpuIdMsr64BitApp", "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
            }

            return capable;
        }



        /// <summary>
        /// Kills every process with the helper's name before a new launch; on a 32-bit OS the
        /// lookup is skipped, and any failure is logged rather than thrown.
        /// </summary>
        static void Kill64BitApp()
        {
            try
            {
                // don't care if we're on a 86 OS, windows will throw due to picking up our 64bit exe.
                if (Environment.Is64BitOperatingSystem)
                {
                    var processes = Process.GetProcessesByName("CpuIdMsr64bitApp");
                    foreach (var process in processes)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("Failed to kill the 64-bit process, msg=" + ex.Message, "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
            }
        }


        /// <summary>
        /// Polls the signal key under HKCU once per second, up to 20 tries. On success, i holds the
        /// number of one-second sleeps already taken, which the log reports as seconds waited.
        /// </summary>
        static bool CpuIdMsr64BitServiceStarted()
        {
            bool success = false;

            int i = 0;
            for (; i < 20; i++)
            {
                using (var reg = Registry.CurrentUser.OpenSubKey(MAIN_APP_SIGNAL_REGISTRY_PATH))
                {
                    if (reg != null)
                    {
                        //Success, remove this registry flag
                        DeleteRegistryKey();
                        //for the next launch
                        success = true;
                        break;
                    }
                }
                Thread.Sleep(1000);
            }

            if (success)
            {
                Logger.Write("64bit service successfully started, waited " + i + " seconds", "CpuIdMsr64BitService", (int)EntLibLogPriority.Info);
            }

            return success;
        }


        static void DeleteRegistryKey()
        {
            Registry.CurrentUser.DeleteSubKeyTree(MAIN_APP_SIGNAL_REGISTRY_PATH, false);
        }


        /// <summary>
        /// Asks the helper to close over the channel only if a process with its name exists, then
        /// waits 200 ms. Any failure is swallowed, including a null channel.
        /// </summary>
        public static void CloseService(bool killProcessToo)
        {
            var processes = Process.GetProcessesByName("CpuIdMsr64bitApp");

            try
            {
                if (processes.Length > 0)
                {
                    _pipeService.CloseService();
                    Thread.Sleep(200);
                }
            }
            catch (Exception)
            {
            }

            // Clearing the channel and the counter makes the next PipeService read run Initialize
            // again.
            _pipeService = null;
            _initializeAttempts = 0;

            try
            {
                // Kills all remaining helper processes when requested; errors are ignored.
                if (killProcessToo)
                {
                    foreach (var process in Process.GetProcessesByName("CpuIdMsr64bitApp"))
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches the host's main module name in either its plain or its .vshost.exe form.
        /// </summary>
        static bool IsTvt()
        {
            return "TVTWizard.exe" == Process.GetCurrentProcess().MainModule.ModuleName || Process.GetCurrentProcess().MainModule.ModuleName == "TVTWizard.vshost.exe";
        }

        static bool IsOqmt()
        {
            return "OQMTool.exe" == Process.GetCurrentProcess().MainModule.ModuleName;
        }
    }



    /// <summary>
    /// Receives log messages sent back over the duplex channel and writes them under the helper's
    /// log category.
    /// </summary>
    public class LoggerCallBack : ILoggingCallback
    {
        public void LoggingCallback(string msg)
        {
            Logger.Write(msg, "CpuIdMsr64BitApp", (int)EntLibLogPriority.Info);
        }
    }


    #region Helpers

    /// <summary>
    /// Provides for a collection of math operations on a collection of decimals
    /// </summary>
    public class DataSetOpsData
    {
        /// <summary>
        /// The public field and Data are the same list, so callers add values directly. Min, Max
        /// and Med sort it in place, which reorders what callers see.
        /// </summary>
        public readonly List<decimal> _data = new List<decimal>();

        public List<decimal> Data => _data;

        public decimal Min
        {
            get
            {
                CheckDataListSize();
                Data.Sort();
                return Data[0];
            }
        }

        public decimal Max
        {
            get
            {
                CheckDataListSize();
                Data.Sort();
                return Data[Data.Count - 1];
            }
        }

        /// <summary>
        /// For example, {4, 1, 3, 2} sorts to {1, 2, 3, 4}; midIndex is 2, so the result is (3 + 2)
        /// / 2 = 2.5. For {5, 1, 3}, midIndex 1 gives 3.
        /// </summary>
        public decimal Med
        {
            get
            {
                CheckDataListSize();
                Data.Sort();
                var count = Data.Count;
                var midIndex = count / 2;

                //For an even number of entries in the set, med is the average of the dead center pair
                if (count % 2 == 0)
                {
                    return ((Data[midIndex] + Data[midIndex - 1]) / 2);
                }

                //For an odd  number of entries in the set, median is the middle one
                return Data[midIndex];
            }
        }

        /// <summary>
        /// Sum runs first and throws on an empty list, so the division by Count never sees zero.
        /// </summary>
        public decimal Avg => Sum / Data.Count;

        public decimal Sum
        {
            get
            {
                CheckDataListSize();
                var total = 0.0M;
                foreach (var entry in Data)
                {
                    total += entry;
                }
                return total;
            }
        }

        /// <summary>
        /// Shared guard that makes every statistic throw on an empty list instead of indexing or
        /// dividing.
        /// </summary>
        private void CheckDataListSize()
        {
            if (Data.Count == 0)
            {
                throw new Exception("List is empty.");
            }
        }
    }
    #endregion
}
