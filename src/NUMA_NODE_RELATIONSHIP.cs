/*
 * NUMA node record at offset 8 of SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX: Flags, 18 reserved
 * bytes, GroupCount, then the group masks.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    public struct NUMA_NODE_RELATIONSHIP
    {
        public UInt32 Flags;
        /// <summary>
        /// Eighteen reserved bytes come before GroupCount.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public Byte[] Reserved;
        public UInt16 GroupCount;
        /// <summary>
        /// Only one GROUP_AFFINITY is marshaled, whatever GroupCount holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public GROUP_AFFINITY[] GroupMask;
    }
}
