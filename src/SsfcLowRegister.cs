/*
 * Wraps the 8-bit lower part of SSFC as the single-bit SpiCycleGo, AtomicCycleSequence and
 * SequencePrefixOpcodePointer fields, a three-bit CycleOpcodePointer and two reserved bits, each
 * read and written through the base class's bit helpers.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the SSFC register in the SPI MMIO Memory Map.
    /// </summary>
    public class SsfcLowRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 7, 4–6, 3, 2, 1 and 0 cover bits 0 through 7 once each.
        /// </summary>
        private readonly RegisterField _reserved2 = new RegisterField(7);
        /// <summary>
        /// Three bits give 0 to 7, the same range as the eight slots in OpmenuRegister and
        /// OptypeRegister. SequencePrefixOpcodePointer below has one bit, so it holds 0 or 1.
        /// </summary>
        private readonly RegisterField _cop = new RegisterField(4, 6);
        private readonly RegisterField _spop = new RegisterField(3);
        private readonly RegisterField _acs = new RegisterField(2);
        private readonly RegisterField _scgo = new RegisterField(1);
        private readonly RegisterField _reserved1 = new RegisterField(0);

        #endregion

        #region Constructors

        public SsfcLowRegister(byte regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// The byte cast keeps the low 8 bits of RegisterData, matching the byte the constructor
        /// takes.
        /// </summary>
        public byte RegisterValue
        {
            get { return (byte)RegisterData; }
            set { RegisterData = value; }
        }
        
        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong CycleOpcodePointer
        {
            get { return ReadRegisterBits(_cop); }
            set { WriteRegisterBits(_cop, value); }
        }

        public ulong SequencePrefixOpcodePointer
        {
            get { return ReadRegisterBits(_spop); }
            set { WriteRegisterBits(_spop, value); }
        }

        public ulong AtomicCycleSequence
        {
            get { return ReadRegisterBits(_acs); }
            set { WriteRegisterBits(_acs, value); }
        }

        public ulong SpiCycleGo
        {
            get { return ReadRegisterBits(_scgo); }
            set { WriteRegisterBits(_scgo, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }
        #endregion
    }
}
