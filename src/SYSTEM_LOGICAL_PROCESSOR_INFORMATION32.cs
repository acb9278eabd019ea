/*
 * 32-bit layout: a 4-byte ProcessorMask puts Relationship at offset 4 and the overlapping union at
 * 8; read the member that matches Relationship.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    [StructLayout(LayoutKind.Explicit)]
    public struct SYSTEM_LOGICAL_PROCESSOR_INFORMATION32
    {
        [FieldOffset(0)]
        public UInt32 ProcessorMask;
        [FieldOffset(4), MarshalAs(UnmanagedType.U4)]
        public LOGICAL_PROCESSOR_RELATIONSHIP Relationship;
        [FieldOffset(8)]
        public byte ProcessorCoreFlags;
        [FieldOffset(8)]
        public UInt32 NumaNodeNumber;
        [FieldOffset(8)]
        public CACHE_DESCRIPTOR Cache;
        [FieldOffset(8)]
        public UInt64 Reserved0;
        /// <summary>
        /// Reserved1 at 16 widens the union to 16 bytes, so each entry spans 24.
        /// </summary>
        [FieldOffset(16)]
        public UInt64 Reserved1;
    }
}
