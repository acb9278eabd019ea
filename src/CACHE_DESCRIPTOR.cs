/*
 * Cache level, associativity, line size, total size and type, laid out in declaration order for
 * overlay at offset 8 in SYSTEM_LOGICAL_PROCESSOR_INFORMATION32.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    public struct CACHE_DESCRIPTOR
    {
        public byte Level;
        public byte Associativity;
        public ushort LineSize;
        public uint Size;
        [MarshalAs(UnmanagedType.U4)]
        public PROCESSOR_CACHE_TYPE Type;
    }
}
