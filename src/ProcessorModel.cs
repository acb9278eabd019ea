/*
 * Builds a package, core and thread topology of the machine's processors and hands it out as
 * lists. EnsureInitialized first fills LogicalProcessorRelationList. When a 32-bit process runs on
 * a 64-bit OS it asks a 64-bit helper over a pipe; otherwise it calls
 * GetLogicalProcessorInformationEx and parses the byte buffers into ProcessorInfo records.
 * EnumerateProcessors then turns core records into cores with one thread per mask bit and package
 * records into packages, and attaches each core to the package whose mask contains it. All of this
 * runs lazily under a lock on the instance; Reset drops the derived lists but keeps the relation
 * list, so the next request rebuilds from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Intel.PVT.Common.Interfaces;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common
{
    [KnownType(typeof (ProcessorInfo))]
    [DataContract]
    public class ProcessorModel : IProcessorModel
    {
        /// <summary>
        /// Win32 error code returned when the buffer is too small; the first call of each query
        /// pair expects it.
        /// </summary>
        private const int ERROR_INSUFFICIENT_BUFFER = 0x7A;
        private const int BITS_PER_BYTE = 8;
        /// <summary>
        /// ProcessorCoreFlags value marking a core without simultaneous multithreading; such a core
        /// gets one thread spanning its whole mask.
        /// </summary>
        private const int NO_HYPERTHREAD_SUPPORT_CORE_FLAG = 0;

        /// <summary>
        /// Derived lists, filled together by EnsureInitialized and cleared together by Reset.
        /// </summary>
        private List<ICpuCore> _allCpuCores;
        private List<ICpuThread> _allCpuThreads;
        private List<ICpuPackage> _allCpuPackages;

        /// <summary>
        /// Raw package and core records from which the derived lists are built; the test
        /// constructor can also set them.
        /// </summary>
        public List<ProcessorInfo> LogicalProcessorRelationList { get; private set; }

        internal static void LogMessage(string msg)
        {
            Logger.Write(msg, "ProcessorModel", 3);
        }

        /// <summary>
        /// Idempotent. The relation list is fetched only while it is null or empty, and the derived
        /// lists are rebuilt only while the package list is null or empty. Runs under lock(this),
        /// the same lock Reset takes, so the two never interleave on one instance.
        /// </summary>
        private void EnsureInitialized()
        {
            lock (this)
            {
                if (LogicalProcessorRelationList == null || LogicalProcessorRelationList.Count == 0)
                {
                    // A 32-bit process on 64-bit Windows asks the 64-bit helper first. A null pipe
                    // or any failure is logged and sets ErrorReadingFrom64BitAppOccurred, leaving
                    // the list empty for the fallback below.
                    if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
                    {
                        // try the Intel.PVT.CpuIdMsr64Bit process and named pipe mechanism to get the LogicalProcessorRelationList
                        try
                        {
                            ICpuIdMsr64Bit cpuIdManager = CpuIdMsr64BitService.PipeService;
                            if(cpuIdManager == null)
                            {
                                throw new Exception("Error getting pipe");
                            }
                            LogicalProcessorRelationList = cpuIdManager.GetLogicalProcessorRelationList();
                            Logger.Write("Got the LogicalProcessorRelationList from 64bit app", "ProcessorModel", 3);
                        }
                        catch (Exception ex)
                        {
                            Logger.Write("Failed to get the LogicalProcessorRelationList from 64bit app: msg=" + ex.Message);
                            CpuIdMsr64BitService.ErrorReadingFrom64BitAppOccurred = true;
                        }
                    }

                    // Reached in a 64-bit process, or when the helper returned nothing; queries
                    // the native API from this process.
                    if (LogicalProcessorRelationList == null || LogicalProcessorRelationList.Count == 0)
                    {
                        // executing in either 32bit or 64bit process
                        Logger.Write("Failed to get LogicalProcessorRelationList from 64bit app, falling back to regular 32bit", "ProcessorModel", 3);

                        LogicalProcessorRelationList = GetProcessorInfo();
                    }
                }

                if (_allCpuPackages == null || _allCpuPackages.Count <= 0)
                {
                    List<ICpuCore> allCores;
                    List<ICpuThread> allThreads;
                    // Packages go straight into their field, while cores and threads go through
                    // locals and are stored after enumeration returns.
                    EnumerateProcessors(out _allCpuPackages, out allCores, out allThreads);
                    _allCpuCores = allCores;
                    _allCpuThreads = allThreads;
                }
            }
        }

        private List<ProcessorInfo> GetProcessorInfo()
        {
            LogMessage("GetProcessorInfo() is calling GetProcessorInfoEx()");
            return GetProcessorInfoEx();
        }

        public List<ICpuPackage> GetCPUs()
        {
            EnsureInitialized();
            return _allCpuPackages;
        }

        public List<ICpuCore> GetCores()
        {
            EnsureInitialized();
            return _allCpuCores;
        }

        public List<ICpuThread> GetThreads()
        {
            EnsureInitialized();
            return _allCpuThreads;
        }

        /// <summary>
        /// Clears only the derived lists. LogicalProcessorRelationList stays, so the next getter
        /// re-enumerates without querying the OS again.
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                _allCpuCores = null;
                _allCpuThreads = null;
                _allCpuPackages = null;
            }
        }


        /// <summary>
        /// Flat record for one core or package: its relationship, its flags, and the mask and group
        /// of its first group entry. NumaNodeNumber and Cache carry no DataMember attribute, so
        /// they are not part of the data contract.
        /// </summary>
        [DataContract]
        public class ProcessorInfo
        {
            public ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP relationShip,
                byte flags, ulong processorMask, ushort processorGroup = 0)
            {
                Relationship = relationShip;
                ProcessorCoreFlags = flags;
                ProcessorMask = processorMask;
                ProcessorGroup = processorGroup;
            }

            [DataMember]
            public LOGICAL_PROCESSOR_RELATIONSHIP Relationship { get; set; }

            [DataMember]
            public byte ProcessorCoreFlags { get; set; }

            [DataMember]
            public ulong ProcessorMask { get; set; }

            [DataMember]
            public ushort ProcessorGroup { get; set; }

            public uint NumaNodeNumber { get; set; }

            public CACHE_DESCRIPTOR Cache { get; set; }
        }

        /// <summary>
        /// Binds to the Ex API with a raw byte buffer, because its records are variable-length and
        /// are parsed by hand below.
        /// </summary>
        [DllImport(@"C:\Windows\System32\kernel32.dll", EntryPoint = "GetLogicalProcessorInformationEx", SetLastError = true)]
        private static extern bool GetLogicalProcessorInformationExBytes(
            [In] LOGICAL_PROCESSOR_RELATIONSHIP relationshipType,
            [Out] byte[] buffer,
            ref uint returnLength);

        /// <summary>
        /// Queries cores and then packages, each with a two-call pattern. A first call with length
        /// 0 fails with ERROR_INSUFFICIENT_BUFFER and reports the needed size in length; a buffer
        /// of exactly that size is then filled. Any other error is logged and thrown as
        /// Win32Exception. Packages are parsed first, so the returned sequence lists every package
        /// before any core.
        /// </summary>
        private static IEnumerable<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX> GetSysLogicalProcInfoBufferEx()
        {
            uint length = 0;
            var tempbuff = new byte[3000];
            if (GetLogicalProcessorInformationExBytes(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore,
                tempbuff, ref length) != true)
            {
                var error = Marshal.GetLastWin32Error();
                if (error != ERROR_INSUFFICIENT_BUFFER)
                {
                    var win32ex = new Win32Exception(error);
                    LogMessage("EnumerateProcessors: Enumerating processors throws unexpected error: " + error + ", " +
                               win32ex.Message);
                    throw win32ex;
                }
            }

            // Sized from the first call's length, which the second call then overwrites with the
            // number of bytes written.
            var procInfoBufferList = new byte[length];
            if (GetLogicalProcessorInformationExBytes(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore,
                procInfoBufferList, ref length) != true)
            {
                var error = Marshal.GetLastWin32Error();
                var win32ex = new Win32Exception(error);
                LogMessage("EnumerateProcessors: Enumerating processors throws unexpected error: " + error + ", " +
                           win32ex.Message);
                throw win32ex;
            }

            LogMessage("Begin LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore: Size=" + length);
            // Dumps the raw buffer to the log in hex for diagnosis.
            LogMessage(BitConverter.ToString(procInfoBufferList));
            LogMessage("End LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore");

            // Reset so the package query reports its own required size.
            length = 0;

            if (GetLogicalProcessorInformationExBytes(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage,
                tempbuff, ref length) != true)
            {
                var error = Marshal.GetLastWin32Error();
                if (error != ERROR_INSUFFICIENT_BUFFER)
                {
                    var win32ex = new Win32Exception(error);
                    LogMessage("EnumerateProcessors: Enumerating processors throws unexpected error: " + error + ", " +
                               win32ex.Message);
                    throw win32ex;
                }
            }

            var procInfoBufferListPackage = new byte[length];
            if (GetLogicalProcessorInformationExBytes(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage,
                procInfoBufferListPackage, ref length) != true)
            {
                var error = Marshal.GetLastWin32Error();
                var win32ex = new Win32Exception(error);
                LogMessage("EnumerateProcessors: Enumerating processors throws unexpected error: " + error + ", " +
                           win32ex.Message);
                throw win32ex;
            }

            LogMessage("Begin LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage: Size=" + length);
            LogMessage(BitConverter.ToString(procInfoBufferListPackage));
            LogMessage("End LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage");

            var list = new List<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX>();

            list.AddRange(Parse_SystemLogicalProcessorInformationEx_Structures(procInfoBufferListPackage));
            list.AddRange(Parse_SystemLogicalProcessorInformationEx_Structures(procInfoBufferList));
            
            return list;
        }

        /// <summary>
        /// Walks variable-length SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX records. Bytes 0 to 3 hold
        /// Relationship, 4 to 7 the record Size, byte 8 Flags and bytes 30 to 31 GroupCount, and
        /// the GroupMask array starts at byte 32. Each GROUP_AFFINITY holds a pointer-sized mask, a
        /// 16-bit group and three reserved 16-bit words, so it takes 16 bytes in a 64-bit process
        /// and 12 in a 32-bit one.
        /// </summary>
        private static IEnumerable<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX> Parse_SystemLogicalProcessorInformationEx_Structures(byte[] packageInfoBytes)
        {
            bool is64BitProcess = Environment.Is64BitProcess;
            // byte array from the native method call, need to parse it, group affinity will occur multiple times
            // based on the group count.

            // assume an empty array means no values were returned and return a empty list.
            if (packageInfoBytes.Length == 0)
            {
                return new List<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX>();
            }

            var sysLogInfoExList = new List<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX>();

            int offset = 0;
            while (offset < packageInfoBytes.Length)
            {
                // offset always points at the start of a record.
                var relationship = (LOGICAL_PROCESSOR_RELATIONSHIP)BitConverter.ToUInt32(packageInfoBytes, offset);
                var size = BitConverter.ToUInt32(packageInfoBytes, offset + 4);

                var processor = new PROCESSOR_RELATIONSHIP
                {
                    Flags = packageInfoBytes[offset + 8],
                    GroupCount = BitConverter.ToUInt16(packageInfoBytes, offset + 30)
                };

                // byte offset to start of GroupMask
                var groupMaskStart = is64BitProcess ? 40 : 36;

                // size of an individual GROUP_AFFINITY structure
                int sizeGroupAffinity = is64BitProcess ? 16 : 12;

                //Group mask is an array, get the max group mask.
                processor.GroupMask = new GROUP_AFFINITY[processor.GroupCount];

                int index = 0;
                // Each mask is read at byte 32 plus the stride, 8 bytes wide in a 64-bit process and
                // 4 in a 32-bit one, while each group is read at 36 or 40 plus the same stride. For
                // example, in a 64-bit process, entry 1 has its mask at byte 48 and its group at
                // byte 56.
                for (int i = 0; i < processor.GroupCount; i++)
                {
                    var ga = new GROUP_AFFINITY
                    {
                        Mask = is64BitProcess ? BitConverter.ToUInt64(packageInfoBytes, offset + index + 32)
                            : BitConverter.ToUInt32(packageInfoBytes, offset + index + 32),
                        Group = BitConverter.ToUInt16(packageInfoBytes, offset + index + groupMaskStart)
                    };

                    processor.GroupMask[i] = ga;
                    index += sizeGroupAffinity;
                }
                var xorxS = new SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX
                {
                    Relationship = relationship,
                    Size = size,
                    Processor = processor
                };
                sysLogInfoExList.Add(xorxS);
                // Size covers the whole record including its group array, so this lands on the
                // next record; the loop ends once offset reaches the buffer length.
                offset += (int)xorxS.Size;
            }
            return sysLogInfoExList;
        }

        /// <summary>
        /// Keeps only GroupMask[0] of each record, so a record spanning several processor groups is
        /// reduced to its first group.
        /// </summary>
        private static List<ProcessorInfo> GetProcessorInfoEx()
        {
            var logicalProcInfoEx = GetSysLogicalProcInfoBufferEx();
            return (logicalProcInfoEx.Select(lp => new ProcessorInfo(lp.Relationship, lp.Processor.Flags,
                lp.Processor.GroupMask[0].Mask, lp.Processor.GroupMask[0].Group))).ToList();
        }

        /// <summary>
        /// Reads LogicalProcessorRelationList, which must already be set. Core records become
        /// CpuCore objects with their threads and global ids in list order. Package records become
        /// CpuPackage objects numbered from 0, and other relationships are logged and skipped.
        /// Afterwards each core is attached to a package; a core that fits no package stays in
        /// allCores with its global id and no Parent.
        /// </summary>
        private void EnumerateProcessors(out List<ICpuPackage> allPackages, out List<ICpuCore> allCores,
            out List<ICpuThread> allThreads)
        {
            allPackages = new List<ICpuPackage>();
            allCores = new List<ICpuCore>();
            allThreads = new List<ICpuThread>();
            // Working list of cores not yet assigned to a package.
            var CoresList = new List<ICpuCore>();
            uint coreId = 0;
            uint packageId = 0;
            int pkgCount = LogicalProcessorRelationList.Count(t => t.Relationship == LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage);
            LogMessage(string.Format("pkgCount = {0}", pkgCount));

            LogMessage("...Logging contents of the LogicalProcessorRelationList...");
            foreach (ProcessorInfo pi in LogicalProcessorRelationList)
            {
                if ((LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore == pi.Relationship) ||
                    (LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage == pi.Relationship))
                {
                    LogMessage(
                        string.Format(
                            "Relationship = {0}, ProcessorMask = 0x{1:X}, ProcessorCoreFlags = 0x{2:X}, NumaNodeNumber =0x{3:X}, ProcessorGroup = 0x{4:X}",
                            Enum.GetName(typeof (LOGICAL_PROCESSOR_RELATIONSHIP), pi.Relationship), pi.ProcessorMask,
                            pi.ProcessorCoreFlags, pi.NumaNodeNumber, pi.ProcessorGroup));
                }
            }
            LogMessage("...Done logging contents of the LogicalProcessorRelationList...");

            foreach (ProcessorInfo pi in LogicalProcessorRelationList)
            {
                LOGICAL_PROCESSOR_RELATIONSHIP relationship = pi.Relationship;
                if (LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore == relationship)
                {
                    var core = new CpuCore(coreId, new GROUP_AFFINITY()
                    {
                        Mask = pi.ProcessorMask,
                        Group = pi.ProcessorGroup
                    });
                    LogMessage(
                        string.Format(
                            "Core #{0}, ProcessorGroup: 0x{3:X}, Mask: 0x{1:X}, PackageID: 0x{2:X}",
                            core.Id, core.GroupAffinity.Mask, core.PackageId, core.GroupAffinity.Group));

                    // Without SMT, the whole core mask becomes a single thread with id 0.
                    if (pi.ProcessorCoreFlags == NO_HYPERTHREAD_SUPPORT_CORE_FLAG)
                    {
                        var thread = AddThread(0, core.GroupAffinity, core, allThreads);
                        LogMessage(
                            string.Format(
                                "No threads found, putting in Thread {0} in core {1}, ProcessorGroup: 0x{3:X}, mask: 0x{2:X}",
                                thread.Id, core.Id, thread.GroupAffinity.Mask, thread.GroupAffinity.Group));
                    }
                    else
                    {
                        // Marshal.SizeOf of a ulong is 8, so all 64 mask bits are scanned.
                        int numLps = (Marshal.SizeOf(pi.ProcessorMask)*BITS_PER_BYTE); // number of bits in ProcessorMask
                        ulong procMask = pi.ProcessorMask;
                        uint threadId = 0;
                        // Shifts procMask right until it is empty, creating one thread per set bit
                        // with a single-bit mask in the core's group. Thread ids restart at 0 for
                        // each core. For mask 0x30, bits 4 and 5 give thread 0 with mask 0x10 and
                        // thread 1 with mask 0x20.
                        for (int offset = 0;
                            offset < numLps && procMask > 0;
                            procMask >>= 1, ++offset)
                        {
                            // test each bit in the ProcessorMask(bit 0 LSB to bit 64 MSB)

                            if ((procMask & 0x1) == 0x1)
                            {
                                ulong bitmask = 0x1;
                                bitmask <<= offset;
                                var thread = AddThread(threadId++, new GROUP_AFFINITY()
                                {
                                    Group = core.GroupAffinity.Group, //use the same group as the parent
                                    Mask = bitmask
                                }, core,
                                    allThreads);
                                LogMessage(
                                    string.Format(
                                        "Thread {0} in core {1}, ProcessorGroup: 0x{3:X}, mask: 0x{2:X}",
                                        thread.Id, core.Id, thread.GroupAffinity.Mask, thread.GroupAffinity.Group));
                            }
                         }
                    }

                    CoresList.Add(core);
                    allCores.Add(core);
                    ++coreId;
                }
                else if (LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage == relationship)
                {
                    var package = new CpuPackage(packageId, new GROUP_AFFINITY()
                    {
                        Mask = pi.ProcessorMask,
                        Group = pi.ProcessorGroup
                    });
                    allPackages.Add(package);

                    LogMessage(
                        string.Format(
                            "Package {0}, ProcessorGroup: 0x{2:X}, Mask: 0x{1:X}",
                            package.Id, package.GroupAffinity.Mask, package.GroupAffinity.Group));
                    ++packageId;
                }
                else
                {
                    LogMessage("Unhandled relationship, pi.Relationship= " + pi.Relationship);
                }
            }

            // Assignment runs after all records are read, so the order of packages and cores in
            // the list does not matter.
            foreach (CpuPackage pkg in allPackages)
            {
                // which cores belong to which package?
                uint unusedId = 0;
                foreach (var icore in new List<ICpuCore>(CoresList)) // make a copy since we need to remove elements
                {
                    var core = (CpuCore) icore;

                    // A core belongs to a package when both share a group and every bit of the
                    // core mask is in the package mask. A core mask of 0x30 against a package mask
                    // of 0xFF gives 0x30 & 0xFF = 0x30, a match.
                    if (pkg.GroupAffinity.Group == core.GroupAffinity.Group &&
                        (core.GroupAffinity.Mask & pkg.GroupAffinity.Mask) == core.GroupAffinity.Mask)
                    {
                        core.Id = unusedId++; // make ids zero based for each package
                        pkg.AddCore(core);
                        core.Parent = pkg; // circular reference
                        // Removing the core from the working list means it is claimed only by the
                        // first package that matches it.
                        CoresList.Remove(core);
                    }
                }
            }
        }

        /// <summary>
        /// Links the new thread both to its core and to the flat thread list, keeping the two views
        /// consistent.
        /// </summary>
        private static CpuThread AddThread(uint id, GROUP_AFFINITY groupAffinity, CpuCore core,
            ICollection<ICpuThread> allThreads)
        {
            var thread = new CpuThread(id, groupAffinity, core);
            core.AddThread(thread);
            allThreads.Add(thread);
            return thread;
        }

        /// <summary>
        /// Presets only the package list. A later EnsureInitialized still fills the relation list,
        /// but it skips enumeration because packages are non-empty, so the core and thread lists
        /// stay null.
        /// </summary>
        internal ProcessorModel(List<ICpuPackage> mockPackages)
        {
            _allCpuPackages = mockPackages;
        }

        /// <summary>
        /// Takes a prepared relation list and enumerates at once; a non-empty list is kept rather
        /// than replaced by the OS query, while a null or empty one is replaced.
        /// </summary>
        public ProcessorModel(List<ProcessorInfo> processorInfoListForUnitTests)
        {
            LogicalProcessorRelationList = processorInfoListForUnitTests;
            EnsureInitialized();
        }

        /// <summary>
        /// Leaves everything empty; the first getter or Initialize does the work.
        /// </summary>
        public ProcessorModel()
        {
            _allCpuCores = null;
            _allCpuThreads = null;
            _allCpuPackages = null;
        }

        /// <summary>
        /// Runs the lazy initialization now instead of waiting for the first getter.
        /// </summary>
        public void Initialize()
        {
            EnsureInitialized();
        }

        /// <summary>
        /// Reads the machine-level PROCESSOR_ARCHITECTURE variable and treats any value containing
        /// 64 as a 64-bit OS; a missing variable or a read error gives false.
        /// </summary>
        public static bool IsOs64Bit
        {
            get
            {
                try
                {
                    var arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE",
                        EnvironmentVariableTarget.Machine);
                    return arch != null && arch.Contains("64");
                }
                catch (NotSupportedException)
                {
                    return false;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
        }

        public static bool IsProcess64Bit
        {
            // Pointer size is 8 bytes only in a 64-bit process.
            get { return Marshal.SizeOf(typeof (IntPtr)) == 8; }
        }

        public static bool IsWow64Process
        {
            // True for a 32-bit process on a 64-bit OS, the same condition EnsureInitialized
            // checks through Environment.
            get { return IsOs64Bit && !IsProcess64Bit; }
        }
    }
}
