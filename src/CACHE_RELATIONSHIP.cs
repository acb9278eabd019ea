/*
 * Cache record that overlays offset 8 of SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX; the field order
 * defines the marshaled layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    public struct CACHE_RELATIONSHIP
    {
        public Byte Level;
        public Byte Associativity;
        public UInt16 LineSize;
        public UInt32 CacheSize;
        /// <summary>
        /// Private, but still part of the layout, so it must stay between CacheSize and Reserved.
        /// </summary>
        PROCESSOR_CACHE_TYPE Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] Reserved;
        /// <summary>
        /// Exactly one GROUP_AFFINITY is marshaled; any further masks in native memory are not
        /// copied.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public GROUP_AFFINITY[] GroupMask;
    }
}
