/*
 * Core or package record for SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX, plus a partial form with the
 * same leading fields but no GroupMask array.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    public struct PROCESSOR_RELATIONSHIP
    {
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] Reserved;
        public UInt16 GroupCount;
        /// <summary>
        /// Only the first group mask is marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public GROUP_AFFINITY[] GroupMask;
    }

    /// <summary>
    /// Covers the first 24 bytes (1 + 21 + 2) of PROCESSOR_RELATIONSHIP, for reading the header
    /// without marshaling a mask.
    /// </summary>
    public struct Partial_PROCESSOR_RELATIONSHIP
    {
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] Reserved;
        public UInt16 GroupCount;
    }
}
