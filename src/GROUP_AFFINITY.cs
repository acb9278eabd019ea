/*
 * Processor group number and affinity mask; Mask and Group are data-contract members, while
 * Reserved only pads the marshaled layout.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
namespace Intel.PVT.Common
{
    [DataContract]
    public struct GROUP_AFFINITY
    {
        [DataMember]
        public ulong Mask;
        [DataMember]
        public ushort Group;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ushort[] Reserved;
    }
}
