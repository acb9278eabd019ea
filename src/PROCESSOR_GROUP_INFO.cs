using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Per-group processor counts; the 38 reserved bytes place ActiveProcessorMask after them.
    /// </summary>
    public struct PROCESSOR_GROUP_INFO
    {
        public byte MaximumProcessorCount;
        public byte ActiveProcessorCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 38)]
        public byte[] Reserved;

        /// <summary>
        /// Private, yet still part of the marshaled layout; pointer-sized, as the native mask is.
        /// </summary>
        UIntPtr ActiveProcessorMask;
    }
}
