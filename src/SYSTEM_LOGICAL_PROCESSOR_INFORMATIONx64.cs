using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    /// <summary>
    /// 64-bit layout: an 8-byte mask moves Relationship to offset 8 and the union to 12.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SYSTEM_LOGICAL_PROCESSOR_INFORMATIONx64
    {
        [FieldOffset(0)]
        public UInt64 ProcessorMask;
        [FieldOffset(8), MarshalAs(UnmanagedType.U4)]
        public LOGICAL_PROCESSOR_RELATIONSHIP Relationship;
        /// <summary>
        /// The fields at offset 12 overlap; choose the one that matches Relationship.
        /// </summary>
        [FieldOffset(12)]
        public byte ProcessorCoreFlags;
        [FieldOffset(12)]
        public UInt32 NumaNodeNumber;
        [FieldOffset(12)]
        public CACHE_DESCRIPTOR Cache;
        [FieldOffset(12)]
        public UInt64 Reserved0;
        /// <summary>
        /// Reserved1 at offset 20 extends the union to 16 bytes, past Reserved0.
        /// </summary>
        [FieldOffset(20)]
        public UInt64 Reserved1;
    }
}
