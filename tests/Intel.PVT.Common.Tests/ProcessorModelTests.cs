/*
 * Exercises ProcessorModel, which arranges packages, cores and threads into a tree. It is tested
 * first against the running machine and then against a hand-built relation list whose layout the
 * assertions trace. Further tests pin the calling thread with SetAffinity and read the result back
 * from Linux's /proc. Others marshal byte arrays into the native record structures to check field
 * offsets, and check the process and OS bitness flags as seen under Mono.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using ProcessorInfo = Intel.PVT.Common.ProcessorModel.ProcessorInfo;

namespace Intel.PVT.Common.Tests
{
    public class ProcessorModelTests
    {
        /// <summary>
        /// Flags value for core records: with it a core's mask is split into one thread per set
        /// bit, while a core given 0 gets a single thread carrying its whole mask.
        /// </summary>
        private const byte SMT = 1;

        private static bool IsSingleBit(ulong mask)
        {
            // Subtracting one flips the lowest set bit and every bit below it, so the AND is zero
            // only for a single bit: 0x8 & 0x7 is 0, but 0xC & 0xB is 0x8.
            return mask != 0 && (mask & (mask - 1)) == 0;
        }

        [Fact]
        public void ThisMachineHasOneThreadPerLogicalCpuAndEachCoreUnderAPackage()
        {
            var model = new ProcessorModel();
            var threads = model.GetThreads();

            Assert.Equal(Environment.ProcessorCount, threads.Count);
            Assert.All(threads, t => Assert.True(IsSingleBit(t.GroupAffinity.Mask)));
            // Distinct masks mean no two threads claim the same logical CPU.
            Assert.Equal(threads.Count, threads.Select(t => t.GroupAffinity.Mask).Distinct().Count());
            Assert.All(model.GetCores(), c => Assert.NotNull(c.Parent));
            // Core ids restart at 0 in each package and run without gaps.
            Assert.All(model.GetCPUs(), p => Assert.Equal(
                Enumerable.Range(0, p.Cores.Count).Select(i => (uint)i), p.Cores.Select(c => c.Id)));
        }

        [Fact]
        public void BuildsTheTreeFromARelationList()
        {
            // Packages 0xF and 0xF0 are numbered 0 and 1 in list order; cores 0x3 and 0xC fall
            // inside the first, 0x10 and 0x20 inside the second, and 0x300 inside neither, while
            // the cache record adds no package or thread.
            var model = new ProcessorModel(new List<ProcessorInfo>
            {
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore, SMT, 0x3),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage, 0, 0xF),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore, SMT, 0xC),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore, 0, 0x10),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorPackage, 0, 0xF0),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore, 0, 0x20),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationProcessorCore, 0, 0x300),
                new ProcessorInfo(LOGICAL_PROCESSOR_RELATIONSHIP.RelationCache, 0, 0xF),
            });

            var packages = model.GetCPUs();
            Assert.Equal(new uint[] { 0, 1 }, packages.Select(p => p.Id));
            var package = packages[0];
            Assert.Equal(new ulong[] { 0x3, 0xC }, package.Cores.Select(c => c.GroupAffinity.Mask));
            Assert.Equal(new ulong[] { 0x10, 0x20 }, packages[1].Cores.Select(c => c.GroupAffinity.Mask));
            Assert.All(packages, p => Assert.Equal(new uint[] { 0, 1 }, p.Cores.Select(c => c.Id)));
            Assert.All(packages, p => Assert.All(p.Cores, c => Assert.Same(p, c.Parent)));
            Assert.All(packages, p => Assert.All(p.Cores, c => Assert.Equal(p.Id, ((CpuCore)c).PackageId)));
            Assert.Equal(new ulong[] { 0x1, 0x2 }, package.Cores[0].Threads.Select(t => t.GroupAffinity.Mask));
            Assert.Equal(new ulong[] { 0x4, 0x8 }, package.Cores[1].Threads.Select(t => t.GroupAffinity.Mask));
            // Thread ids restart per core, so the threads with masks 0x4 and 0x8 are 0 and 1, not
            // 2 and 3.
            Assert.Equal(new uint[] { 0, 1 }, package.Cores[1].Threads.Select(t => t.Id));

            // A core without SMT gets one thread with the core's own mask; one outside every
            // package keeps its global id and no parent.
            var lone = model.GetCores()[4];
            Assert.Null(lone.Parent);
            Assert.Equal(4u, lone.Id);
            Assert.Equal(0x300ul, Assert.Single(lone.Threads).GroupAffinity.Mask);
            // Two threads each from the SMT cores 0x3 and 0xC, plus one each from 0x10, 0x20 and
            // 0x300, make 7.
            Assert.Equal(7, model.GetThreads().Count);

            // Reset builds new objects from the same relation list, so the count is unchanged but
            // the old package object is not reused.
            model.Reset();
            Assert.NotSame(package, model.GetCPUs()[0]);
            Assert.Equal(7, model.GetThreads().Count);
        }

        private static ulong CurrentThreadAffinity()
        {
            // Cpus_allowed is the affinity of the current OS thread, written as hex words
            // separated by commas.
            string line = File.ReadAllLines("/proc/thread-self/status").Single(l => l.StartsWith("Cpus_allowed:"));
            string hex = line.Substring("Cpus_allowed:".Length).Trim().Replace(",", "");
            // Only the last 16 hex digits, the lowest 64 CPUs, fit a ulong: "00000000,000000ff"
            // becomes "00000000000000ff", which is 0xFF.
            return Convert.ToUInt64(hex.Substring(Math.Max(0, hex.Length - 16)), 16);
        }

        [Fact]
        public void SetAffinityPinsTheCallingThreadAndResetAffinityRestoresIt()
        {
            ulong original = CurrentThreadAffinity();
            // The last thread's mask has a single bit, so after pinning the calling thread may run
            // only on that CPU.
            var thread = new ProcessorModel().GetThreads().Last();

            Assert.True(thread.SetAffinity());
            Assert.Equal(thread.GroupAffinity.Mask, CurrentThreadAffinity());

            Assert.True(thread.ResetAffinity());
            Assert.Equal(original, CurrentThreadAffinity());
        }

        private static T FromNative<T>(byte[] bytes)
        {
            // Pinning keeps the array from moving while PtrToStructure reads from its address; the
            // finally block frees the handle even when marshalling throws.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        [Fact]
        public void NativeRecordsMarshalWithTheWindowsLayout()
        {
            // NUMA node 2: GroupCount at byte 22, then the mask of CPUs 4-7 in group 1 at byte 24.
            var numaBytes = new byte[40];
            numaBytes[0] = 2;
            numaBytes[22] = 1;
            numaBytes[24] = 0xF0;
            // Byte 32 is the Group field that follows the 8-byte mask.
            numaBytes[32] = 1;
            var numa = FromNative<NUMA_NODE_RELATIONSHIP>(numaBytes);
            Assert.Equal(1, numa.GroupCount);
            Assert.Equal(0xF0ul, numa.GroupMask[0].Mask);
            Assert.Equal(1, numa.GroupMask[0].Group);

            // A level 1 cache of CPUs 0-1, its mask at byte 32.
            var cacheBytes = new byte[48];
            cacheBytes[0] = 1;
            cacheBytes[32] = 0x3;
            var cache = FromNative<CACHE_RELATIONSHIP>(cacheBytes);
            Assert.Equal(1, cache.Level);
            Assert.Equal(0x3ul, cache.GroupMask[0].Mask);

            // The 64-bit record's union starts at byte 16.
            var recordBytes = new byte[32];
            // Byte 8 holds the relationship value, after the 8-byte processor mask.
            recordBytes[8] = (byte)LOGICAL_PROCESSOR_RELATIONSHIP.RelationNumaNode;
            recordBytes[16] = 5;
            Assert.Equal(5u, FromNative<SYSTEM_LOGICAL_PROCESSOR_INFORMATIONx64>(recordBytes).NumaNodeNumber);

            // A group's active mask is pointer-sized, after 40 bytes of counts and reserved bytes.
            Assert.Equal(40 + IntPtr.Size, Marshal.SizeOf(typeof(PROCESSOR_GROUP_INFO)));
        }

        [Fact]
        public void BitnessOfThisProcessAndOs()
        {
            Assert.True(ProcessorModel.IsProcess64Bit);
            // Mono has no machine-level environment, so PROCESSOR_ARCHITECTURE is never found.
            Assert.False(ProcessorModel.IsOs64Bit);
            Assert.False(ProcessorModel.IsWow64Process);
        }
    }
}
