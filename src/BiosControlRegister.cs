/*
 * Wraps raw register values in three Register subclasses whose properties read and write named bit
 * fields. Each property passes a RegisterField, holding a start bit and a length, to the base
 * ReadRegisterBits or WriteRegisterBits. Those methods shift and mask the held RegisterData, and a
 * write clears only its own field's bits. BiosControlRegister holds one byte, and the two lock
 * registers hold 32-bit values whose only non-reserved field is bit 0.
 */
namespace Intel.PVT.Common
{
    public class BiosControlRegister : Register
    {
        /// <summary>
        /// Static location values exposed for callers; no member of this class reads them.
        /// </summary>
        public static readonly ushort Device = 31;
        public static readonly ushort Function = 0;
        public static readonly ushort SunrisePointFunction = 5;
        public static readonly ushort Offset = 0xDC;

        #region register field declarations

        /// <summary>
        /// The fields cover bits 7 down to 0 with no gap, and only _src spans two bits (offset 2,
        /// length 2).
        /// </summary>
        private readonly RegisterField _bild = new RegisterField(7);
        private readonly RegisterField _bbs = new RegisterField(6);
        private readonly RegisterField _eiss = new RegisterField(5);
        private readonly RegisterField _ts = new RegisterField(4);
        private readonly RegisterField _src = new RegisterField(2, 3);
        private readonly RegisterField _le = new RegisterField(1);
        private readonly RegisterField _wpd = new RegisterField(0);

        #endregion register field declarations

        #region constructors

        public BiosControlRegister(byte regData)
            : base(regData)
        {
        }

        /// <summary>
        /// Hides the base ulong RegisterValue: the getter casts to byte, dropping any bits above 7,
        /// and the setter stores the byte zero-extended; callers holding a plain Register reference
        /// get the base property instead.
        /// </summary>
        public byte RegisterValue
        {
            get { return (byte)RegisterData; }
            set { RegisterData = value; }
        }

        #endregion constructors

        #region register field properties

        public ulong BiosInterfaceLockDown
        {
            get { return ReadRegisterBits(_bild); }
            set { WriteRegisterBits(_bild, value); }
        }

        public ulong BootBiosStrap
        {
            get { return ReadRegisterBits(_bbs); }
            set { WriteRegisterBits(_bbs, value); }
        }

        public ulong EnableInSmmSts
        {
            get { return ReadRegisterBits(_eiss); }
            set { WriteRegisterBits(_eiss, value); }
        }

        public ulong TopSwap
        {
            get { return ReadRegisterBits(_ts); }
            set { WriteRegisterBits(_ts, value); }
        }

        public ulong SpiReadConfiguration
        {
            get { return ReadRegisterBits(_src); }
            // Two-bit field: 0x8A gives (0x8A >> 2) & 3 = 2. Writing 5 needs three bits, so the
            // base logs it and stores only 5 & 3 = 1 in bits 2-3, leaving the other bits as they
            // were.
            set { WriteRegisterBits(_src, value); }
        }

        public ulong LockEnable
        {
            get { return ReadRegisterBits(_le); }
            set { WriteRegisterBits(_le, value); }
        }

        public ulong WriteProtectDisable
        {
            // Bit 0: for 0x8A this reads 0, and setting it to 1 turns RegisterValue into 0x8B.
            get { return ReadRegisterBits(_wpd); }
            set { WriteRegisterBits(_wpd, value); }
        }

        #endregion
    }

    public class SoftResetDataLockRegister : Register
    {
        #region register field declarations

        /// <summary>
        /// Reserved spans bits 1-31 (length 31), so with bit 0 the fields cover the whole 32-bit
        /// value.
        /// </summary>
        private readonly RegisterField _reserved = new RegisterField(1, 31);
        private readonly RegisterField _ssl = new RegisterField(0);

        #endregion register field declarations

        #region constructors

        public SoftResetDataLockRegister(uint regData)
            : base(regData)
        {
        }

        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #endregion constructors

        #region register field properties

        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            set { WriteRegisterBits(_reserved, value); }
        }

        public ulong SetStrapLock
        {
            get { return ReadRegisterBits(_ssl); }
            set { WriteRegisterBits(_ssl, value); }
        }
        #endregion
    }

    /// <summary>
    /// Same layout and accessors as SoftResetDataLockRegister, but Equals(object) compares GetType,
    /// so the two types never match through Equals even with equal values, while == compares only
    /// the held value.
    /// </summary>
    public class SetStrapMsgLockRegister : Register
    {
        #region register field declarations

        private readonly RegisterField _reserved = new RegisterField(1, 31);
        private readonly RegisterField _ssl = new RegisterField(0);

        #endregion register field declarations

        #region constructors

        public SetStrapMsgLockRegister(uint regData)
            : base(regData)
        {
        }

        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #endregion constructors

        #region register field properties

        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            set { WriteRegisterBits(_reserved, value); }
        }

        public ulong SetStrapLock
        {
            get { return ReadRegisterBits(_ssl); }
            set { WriteRegisterBits(_ssl, value); }
        }
        #endregion
    }
}
