/*
 * Describes one bit field as a start offset and length for the base Register read and write
 * methods.
 */
using System;

namespace Intel.PVT.Common
{
    public struct RegisterField
    {
        public RegisterField(Byte startBitOffset, Byte endBitOffset)
        {
            FieldOffset = startBitOffset;
            // The range is inclusive, so (2, 3) gives length 2.
            FieldLength = (byte)(endBitOffset - startBitOffset + 1);
        }
        public RegisterField(Byte startBitOffset)
        {
            FieldOffset = startBitOffset;
            FieldLength = 1;
        }
        
        public Byte FieldOffset;
        public Byte FieldLength;
    }
}
