using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    /// <summary>
    /// 64-bit layout: an 8-byte mask moves Relationship to offset 8 and the 8-byte aligned union
    /// to 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SYSTEM_LOGICAL_PROCESSOR_INFORMATIONx64
    {
        [FieldOffset(0)]
        public UInt64 ProcessorMask;
        [FieldOffset(8), MarshalAs(UnmanagedType.U4)]
        public LOGICAL_PROCESSOR_RELATIONSHIP Relationship;
        /// <summary>
        /// The fields at offset 16 overlap; choose the one that matches Relationship.
        /// </summary>
        [FieldOffset(16)]
        public byte ProcessorCoreFlags;
        [FieldOffset(16)]
        public UInt32 NumaNodeNumber;
        [FieldOffset(16)]
        public CACHE_DESCRIPTOR Cache;
        [FieldOffset(16)]
        public UInt64 Reserved0;
        /// <summary>
        /// Reserved1 at offset 24 extends the union to 16 bytes, past Reserved0.
        /// </summary>
        [FieldOffset(24)]
        public UInt64 Reserved1;
    }
}
