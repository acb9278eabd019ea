/*
 * Wraps a 32-bit FLCOMP value as ten fields: two component density codes, three-bit clock
 * frequency codes for read, fast read, write and erase, and read ID and read status, two
 * single-bit support flags and two reserved ranges. Each property passes its RegisterField to the
 * base class's ReadRegisterBits or WriteRegisterBits. The class therefore holds no state of its
 * own beyond those field bounds and the base value.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the FLCOMP Register in the SPI MMIO Memory Map.
    /// </summary>
    public class FlCompRegister : Register
    {
        #region Fields

        /// <summary>
        /// Fields are listed from the top bit down, and their bounds (31, 30, 27–29, 24–26, 21–23,
        /// 20, 17–19, 8–16, 4–7, 0–3) cover bits 0 through 31 exactly once. A single number marks a
        /// one-bit field.
        /// </summary>
        private readonly RegisterField _reserved2 = new RegisterField(31);
        private readonly RegisterField _dualOutputFastReadSupport = new RegisterField(30);
        /// <summary>
        /// Each of the three-bit frequency fields holds a code from 0 to 7. This class does not
        /// translate those codes into frequencies.
        /// </summary>
        private readonly RegisterField _readIdAndReadStatusClockFreq = new RegisterField(27, 29);
        private readonly RegisterField _writeAndEraseClockFrequency = new RegisterField(24, 26);
        private readonly RegisterField _fastReadClockFrequency = new RegisterField(21, 23);
        private readonly RegisterField _fastReadSupport = new RegisterField(20);
        private readonly RegisterField _readClockFrequency = new RegisterField(17, 19);
        private readonly RegisterField _reserved1 = new RegisterField(8, 16);
        /// <summary>
        /// The two density fields are four bits each, 0–15, with component 1 directly above
        /// component 0. A low byte of 0x35 puts 3 in bits 4–7 and 5 in bits 0–3.
        /// </summary>
        private readonly RegisterField _component1Density = new RegisterField(4, 7);
        private readonly RegisterField _component0Density = new RegisterField(0, 3);

        #endregion

        #region Constructors

        public FlCompRegister(uint regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter narrows RegisterData to 32 bits with an explicit cast, and the setter stores
        /// a uint back, so the whole register can be read or replaced at once.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong DualOutputFastReadSupport
        {
            get { return ReadRegisterBits(_dualOutputFastReadSupport); }
            set { WriteRegisterBits(_dualOutputFastReadSupport, value); }
        }

        public ulong ReadIdAndReadStatusClockFrequency
        {
            get { return ReadRegisterBits(_readIdAndReadStatusClockFreq); }
            set { WriteRegisterBits(_readIdAndReadStatusClockFreq, value); }
        }

        public ulong WriteAndEraseClockFrequency
        {
            get { return ReadRegisterBits(_writeAndEraseClockFrequency); }
            set { WriteRegisterBits(_writeAndEraseClockFrequency, value); }
        }

        public ulong FastReadClockFrequency
        {
            get { return ReadRegisterBits(_fastReadClockFrequency); }
            set { WriteRegisterBits(_fastReadClockFrequency, value); }
        }

        public ulong FastReadSupport
        {
            get { return ReadRegisterBits(_fastReadSupport); }
            set { WriteRegisterBits(_fastReadSupport, value); }
        }

        public ulong ReadClockFrequency
        {
            get { return ReadRegisterBits(_readClockFrequency); }
            set { WriteRegisterBits(_readClockFrequency, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        public ulong Component1Density
        {
            get { return ReadRegisterBits(_component1Density); }
            set { WriteRegisterBits(_component1Density, value); }
        }

        public ulong Component0Density
        {
            get { return ReadRegisterBits(_component0Density); }
            set { WriteRegisterBits(_component0Density, value); }
        }
        #endregion
    }
}
