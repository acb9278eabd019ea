/*
 * Wraps the 64-bit OPMENU value as eight one-byte opcode slots, read and written singly through
 * the base class's bit helpers or all at once through RegisterValue and GetAllOpCodes. It is the
 * only register here whose constructor and RegisterValue use ulong, so RegisterData passes through
 * without narrowing.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the OPMENU Register in the SPI MMIO Memory Map.
    /// </summary>
    public class OpmenuRegister : Register
    {
        #region Fields

        /// <summary>
        /// Slots 7 down to 0 take eight bits each, 56–63 through 0–7, covering all 64 bits once.
        /// Slot n starts at bit 8 × n.
        /// </summary>
        private readonly RegisterField _allowableOpcode7 = new RegisterField(56, 63);
        private readonly RegisterField _allowableOpcode6 = new RegisterField(48, 55);
        private readonly RegisterField _allowableOpcode5 = new RegisterField(40, 47);
        private readonly RegisterField _allowableOpcode4 = new RegisterField(32, 39);
        private readonly RegisterField _allowableOpcode3 = new RegisterField(24, 31);
        private readonly RegisterField _allowableOpcode2 = new RegisterField(16, 23);
        private readonly RegisterField _allowableOpcode1 = new RegisterField(8, 15);
        private readonly RegisterField _allowableOpcode0 = new RegisterField(0, 7);

        #endregion

        #region Constructors

        public OpmenuRegister(ulong regData)
            : base(regData)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// BitConverter.GetBytes on a ulong returns eight bytes in the machine's byte order. When
        /// BitConverter.IsLittleEndian is true, index n holds slot n, so 0x0807060504030201 yields
        /// bytes 01 through 08 in order. On a big-endian machine the order is reversed.
        /// </summary>
        public byte[] GetAllOpCodes()
        {
            return System.BitConverter.GetBytes(this.RegisterValue);
        }

        public ulong RegisterValue
        {
            get { return RegisterData; }
            set { RegisterData = value; }
        }

        public ulong AllowableOpcode7
        {
            get { return ReadRegisterBits(_allowableOpcode7); }
            set { WriteRegisterBits(_allowableOpcode7, value); }
        }

        public ulong AllowableOpcode6
        {
            get { return ReadRegisterBits(_allowableOpcode6); }
            set { WriteRegisterBits(_allowableOpcode6, value); }
        }

        public ulong AllowableOpcode5
        {
            get { return ReadRegisterBits(_allowableOpcode5); }
            set { WriteRegisterBits(_allowableOpcode5, value); }
        }

        public ulong AllowableOpcode4
        {
            get { return ReadRegisterBits(_allowableOpcode4); }
            set { WriteRegisterBits(_allowableOpcode4, value); }
        }

        public ulong AllowableOpcode3
        {
            get { return ReadRegisterBits(_allowableOpcode3); }
            set { WriteRegisterBits(_allowableOpcode3, value); }
        }

        public ulong AllowableOpcode2
        {
            get { return ReadRegisterBits(_allowableOpcode2); }
            set { WriteRegisterBits(_allowableOpcode2, value); }
        }

        public ulong AllowableOpcode1
        {
            get { return ReadRegisterBits(_allowableOpcode1); }
            set { WriteRegisterBits(_allowableOpcode1, value); }
        }

        public ulong AllowableOpcode0
        {
            get { return ReadRegisterBits(_allowableOpcode0); }
            set { WriteRegisterBits(_allowableOpcode0, value); }
        }
        #endregion
    }
}
