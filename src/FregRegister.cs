/*
 * Two layouts for a 32-bit register, each splitting the value into a base field in the low bits
 * and a limit field starting at bit 16, with reserved bits between and above them. Freg4Register
 * uses 13-bit base and limit fields. FregSunrisePointRegister widens both to 15 bits, leaving
 * single reserved bits at 15 and 31.
 */
namespace Intel.PVT.Common
{
    public class Freg4Register : Register
    {
        /// <summary>
        /// Static location value for callers; this class does not read it, and the Sunrise Point
        /// layout declares none.
        /// </summary>
        public static readonly uint RegisterOffset = 0x64;

        #region register field declarations

        private readonly RegisterField _reserved2 = new RegisterField(29, 31);
        /// <summary>
        /// (16, 28) gives offset 16 and length 13, so RegionLimit reads (value &gt;&gt; 16) &amp;
        /// 0x1FFF; 0x07FF0100 yields limit 0x7FF and base 0x100.
        /// </summary>
        private readonly RegisterField _rl = new RegisterField(16, 28);
        private readonly RegisterField _reserved1 = new RegisterField(13, 15);
        private readonly RegisterField _rb = new RegisterField(0, 12);

        #endregion register field declarations

        #region constructors

        public Freg4Register(uint regData)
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

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong RegionLimit
        {
            get { return ReadRegisterBits(_rl); }
            set { WriteRegisterBits(_rl, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        public ulong RegionBase
        {
            get { return ReadRegisterBits(_rb); }
            set { WriteRegisterBits(_rb, value); }
        }
        #endregion
    }

    /// <summary>
    /// Sunrisepoint platform has decreased the size of FREG4 register size to 15 bits. 
    /// </summary>
    public class FregSunrisePointRegister : Register
    {
        #region register field declarations

        /// <summary>
        /// Reading 0x7FFF0000 here gives RegionLimit 0x7FFF, while Freg4Register reads the same
        /// value as limit 0x1FFF with Reserved2 3, so the class chosen must match the layout of the
        /// value.
        /// </summary>
        private readonly RegisterField _reserved2 = new RegisterField(31);
        private readonly RegisterField _rl = new RegisterField(16, 30);
        private readonly RegisterField _reserved1 = new RegisterField(15);
        private readonly RegisterField _rb = new RegisterField(0, 14);

        #endregion register field declarations

        #region constructors

        public FregSunrisePointRegister(uint regData)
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

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong RegionLimit
        {
            get { return ReadRegisterBits(_rl); }
            set { WriteRegisterBits(_rl, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        /// <summary>
        /// Bits 0-14: a write wider than 15 bits is logged and cut to its low 15 bits, leaving the
        /// limit and reserved bits unchanged.
        /// </summary>
        public ulong RegionBase
        {
            get { return ReadRegisterBits(_rb); }
            set { WriteRegisterBits(_rb, value); }
        }
        #endregion
    }
}
