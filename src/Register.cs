using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Holds up to 64 bits and reads and writes bit fields by offset and length; the derived
    /// classes declare the field layouts.
    /// </summary>
    public class Register
    {
        // Data bits of register value
        protected ulong RegisterData;

        #region equality

        /// <summary>
        /// Compares only the data bits; the public Equals also requires the same runtime type.
        /// </summary>
        protected bool Equals(Register other)
        {
            return RegisterData == other.RegisterData;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Two different register classes holding equal bits are not Equals, but operator ==
            // compares data only and would call them equal.
            if (obj.GetType() != GetType()) return false;
            return Equals((Register)obj);
        }

        /// <summary>
        /// Consistent with Equals because both use only RegisterData.
        /// </summary>
        public override int GetHashCode()
        {
            return RegisterData.GetHashCode();
        }

        #endregion

        #region constructors

        public Register(ulong registerData)
        {
            RegisterData = registerData;
        }

        public Register(uint registerData)
        {
            RegisterData = registerData;
        }

        public Register(ushort registerData)
        {
            RegisterData = registerData;
        }

        public Register(byte registerData)
        {
            RegisterData = registerData;
        }

        #endregion

        #region public methods

        /// Get a single bit from the register
        /// <param name="regVal">Register value</param>
        /// <param name="bitOffset">The bit offset for the single bit</param>
        /// <returns>Return true if the bit in the register value is equal to 1, or false if it is 0.</returns>
        public static bool GetSingleBit(ulong regVal, ushort bitOffset)
        {
            // Offsets of 64 or more are masked by C# to their low 6 bits, so an offset of 64 reads
            // bit 0.
            regVal = regVal >> bitOffset;
            regVal = regVal & 1;
            return (regVal != 0);
        }

        /// <summary>
        /// Works on 32 bits only. For example, regVal 0xF0 with offset 4 and 3 bits gives 0x7.
        /// </summary>
        public static UInt32 GetBitRange(UInt32 regVal, UInt16 bitOffset, UInt16 nBits)
        {
            UInt32 mask = 1;
            if (nBits > 1)
            {
                // C# masks a 32-bit shift count to its low 5 bits, so 32 bits take the full mask.
                mask = nBits >= 32 ? UInt32.MaxValue : ((mask << nBits) - 1);
            }
            return ((regVal >> bitOffset) & mask);
        }        

        /// Reads the register bits at the given offset and size
        /// <param name="offset">The register bit offset</param>
        /// <param name="readsize">The size of bits to return</param>
        /// <returns>Returns value of register bits at provided offset and size</returns>
        public ulong ReadRegisterBits(ushort offset, ushort readsize)
        {
            // Mask is 2^readsize - 1; for example, readsize 3 gives 7, and 64 gives all ones.
            UInt64 mask = readsize >= MAX_REGISTER_BITS ? UInt64.MaxValue : (1UL << readsize) - 1;
            return ((RegisterData >> offset) & mask);
        }

        /// Writes to register bits at the provided offset and per the minimal number of bits needed to represent given value
        /// <param name="offset">The register bit offset</param>
        /// <param name="value">The value to write</param>
        public void WriteRegisterBits(ushort offset, ulong value)
        {
            // Uses only as many bits as the value needs, so upper bits of any wider field at this
            // offset are left unchanged; for example, writing 1 touches a single bit.
            UInt64 numbits = GetMinNumOfBitsInVal(value);

            WriteRegisterBits(offset, numbits, value);
        }

        /// Writes to register bits at the provided offset for the provided number of bits
        /// <param name="offset">The register bit offset</param>
        /// <param name="fieldLength">number of bits to write</param>
        /// <param name="value">The value to write</param>
        public void WriteRegisterBits(ushort offset, ulong fieldLength, ulong value)
        {
            // A zero length or an offset above 63 is silently ignored.
            if (fieldLength == 0 || offset > MAX_REGISTER_OFFSET) return;

            // The write still goes ahead after the warning; the value is masked to the field width
            // below.
            if (GetMinNumOfBitsInVal(value) > fieldLength)
                Logger.Write(string.Format("Field Length: {0} Write Value: {1} Error: The field to write is too small to represent write value. The write value will be truncated.", fieldLength, value), "SPI", (int)EntLibLogPriority.Info);

            // The overflow is only logged; bits shifted past bit 63 are lost.
            if (offset + fieldLength > MAX_REGISTER_BITS)
                Logger.Write(string.Format("Field Offset: {0} Field Length: {1} Write Value: {2} Error: This write will result in a register overflow.", offset, fieldLength, value), "SPI", (int)EntLibLogPriority.Info);

            // A field length of 64 or more takes all bits.
            UInt64 fieldMask = fieldLength >= MAX_REGISTER_BITS ? UInt64.MaxValue : (1UL << (int)fieldLength) - 1;
            ulong positionedMask = fieldMask << offset;
            // Masking before the shift keeps bits outside the field unchanged.
            value &= fieldMask;

            // clear old value bits
            RegisterData &= ~positionedMask;
            // write new values at the write offset in the register data  
            RegisterData |= value << offset;
        }

        /// Overloaded to read with RegisterField struct
        public ulong ReadRegisterBits(RegisterField regField)
        {
            return ReadRegisterBits(regField.FieldOffset, regField.FieldLength);
        }

        /// Overloaded to write with RegisterField struct
        public void WriteRegisterBits(RegisterField regField, ulong value)
        {
            WriteRegisterBits(regField.FieldOffset, regField.FieldLength, value);
        }
        #endregion

        #region members

        /// <summary>
        /// The derived classes hide this property with a narrower RegisterValue of their own, so
        /// which one runs depends on the static type.
        /// </summary>
        public ulong RegisterValue
        {
            get { return RegisterData; }
            set { RegisterData = value; }
        }
        #endregion

        #region overload operators

        /// <summary>
        /// Returns a plain ulong, not a Register.
        /// </summary>
        public static UInt64 operator <<(Register r1, Int32 shiftSize)
        {
            return r1.RegisterData << shiftSize;
        }

        public static UInt64 operator >>(Register r1, Int32 shiftSize)
        {
            return r1.RegisterData >> shiftSize;
        }

        /// <summary>
        /// Compares data only and ignores the runtime type, unlike Equals.
        /// </summary>
        public static bool operator ==(Register r1, Register r2)
        {
            if (ReferenceEquals(r1, r2)) return true;
            if ((object)r1 == null || (object)r2 == null) return false;
            return (r1.RegisterData == r2.RegisterData);
        }

        public static bool operator !=(Register r1, Register r2)
        {
            return !(r1 == r2);
        }
        #endregion
        #region private methods

        /// <summary>
        /// Returns the bit count of the value, treating 0 as needing 1 bit. For example, 5 gives
        /// floor(log2 5) + 1 = 3.
        /// </summary>
        private UInt64 GetMinNumOfBitsInVal(UInt64 value)
        {
            UInt64 numBits = 1;
            while ((value >>= 1) != 0)
            {
                numBits++;
            }

            return numBits;
        }
        #endregion

            #region private variables

        private const uint MAX_REGISTER_OFFSET = 63;
        private const uint MAX_REGISTER_BITS = 64;

        #endregion
    }
}
