/*
 * Header of Relationship and Size, then at offset 8 a union of processor, NUMA node, cache and
 * group records; read the one matching Relationship.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    [StructLayout(LayoutKind.Explicit)]
    public struct SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX
    {
        [MarshalAs(UnmanagedType.U4)]
        [FieldOffset(0)]
        public LOGICAL_PROCESSOR_RELATIONSHIP Relationship;

        /// <summary>
        /// Native entries vary in length; Size is this entry's byte length, so the next entry
        /// starts Size bytes later.
        /// </summary>
        [FieldOffset(4)]
        public UInt32 Size;

        [FieldOffset(8)]
        public PROCESSOR_RELATIONSHIP Processor;
        [FieldOffset(8)]
        public NUMA_NODE_RELATIONSHIP NumaNode;
        [FieldOffset(8)]
        public CACHE_RELATIONSHIP Cache;
        [FieldOffset(8)]
        public GROUP_RELATIONSHIP Group;
    }
}
