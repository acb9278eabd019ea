/*
 * Group counts overlaid at offset 8 of SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX; after 20 reserved
 * bytes, only one PROCESSOR_GROUP_INFO is marshaled.
 */
using System;
using System.Runtime.InteropServices;

namespace Intel.PVT.Common
{
    public struct GROUP_RELATIONSHIP
    {
        public UInt16 MaximumGroupCount;
        public UInt16 ActiveGroupCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Byte[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public PROCESSOR_GROUP_INFO[] GroupInfo;
    }
}
