/*
 * Wraps a 16-bit OPTYPE value as eight two-bit type codes, one per opcode slot, read by name
 * through the OpcodeType properties or by number through GetOpCodeTypeAtIndex. Both routes go
 * through the base class's bit helpers. The named properties use stored RegisterField bounds,
 * while GetOpCodeTypeAtIndex computes an offset and width on each call.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the OPTYPE Register in the SPI MMIO Memory Map.
    /// </summary>
    public class OptypeRegister : Register
    {
        #region Fields

        /// <summary>
        /// Type n takes bits 2n and 2n+1, so the eight fields cover bits 0 through 15 once each,
        /// and each code ranges from 0 to 3.
        /// </summary>
        private readonly RegisterField _opcodeType7 = new RegisterField(14, 15);
        private readonly RegisterField _opcodeType6 = new RegisterField(12, 13);
        private readonly RegisterField _opcodeType5 = new RegisterField(10, 11);
        private readonly RegisterField _opcodeType4 = new RegisterField(8, 9);
        private readonly RegisterField _opcodeType3 = new RegisterField(6, 7);
        private readonly RegisterField _opcodeType2 = new RegisterField(4, 5);
        private readonly RegisterField _opcodeType1 = new RegisterField(2, 3);
        private readonly RegisterField _opcodeType0 = new RegisterField(0, 1);

        #endregion

        #region Constructors

        public OptypeRegister(ushort regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Passes index × 2 as the starting bit and 2 as the count, reaching the same bits as the
        /// matching OpcodeType field. For example, index 3 gives offset 6, matching _opcodeType3 at
        /// 6–7. An index of 8 or more gives an offset of 16 or more, beyond the eight declared
        /// fields.
        /// </summary>
        public byte GetOpCodeTypeAtIndex(byte index)
        {
            return (byte)this.ReadRegisterBits((ushort)(index * 2), 2);
        }

        /// <summary>
        /// The getter keeps the low 16 bits of RegisterData, and the setter stores a full 16-bit
        /// value.
        /// </summary>
        public ushort RegisterValue
        {
            get { return (ushort)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong OpcodeType7
        {
            get { return ReadRegisterBits(_opcodeType7); }
            set { WriteRegisterBits(_opcodeType7, value); }
        }

        public ulong OpcodeType6
        {
            get { return ReadRegisterBits(_opcodeType6); }
            set { WriteRegisterBits(_opcodeType6, value); }
        }

        public ulong OpcodeType5
        {
            get { return ReadRegisterBits(_opcodeType5); }
            set { WriteRegisterBits(_opcodeType5, value); }
        }

        public ulong OpcodeType4
        {
            get { return ReadRegisterBits(_opcodeType4); }
            set { WriteRegisterBits(_opcodeType4, value); }
        }

        public ulong OpcodeType3
        {
            get { return ReadRegisterBits(_opcodeType3); }
            set { WriteRegisterBits(_opcodeType3, value); }
        }

        public ulong OpcodeType2
        {
            get { return ReadRegisterBits(_opcodeType2); }
            set { WriteRegisterBits(_opcodeType2, value); }
        }

        public ulong OpcodeType1
        {
            get { return ReadRegisterBits(_opcodeType1); }
            set { WriteRegisterBits(_opcodeType1, value); }
        }

        public ulong OpcodeType0
        {
            get { return ReadRegisterBits(_opcodeType0); }
            set { WriteRegisterBits(_opcodeType0, value); }
        }

        #endregion
    }
}
