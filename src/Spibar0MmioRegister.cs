using System;

namespace Intel.PVT.Common
{
    /// <summary>
    /// The upper 20 bits (12 to 31) hold the base address field; the low 12 bits hold size and
    /// attribute fields.
    /// </summary>
    public class Spibar0MmioRegister : Register
    {
        #region register field declarations

        /// <summary>
        /// Holds the base address shifted right by 12; for example, a raw value of 0xFED1F000 gives
        /// 0xFED1F.
        /// </summary>
        private readonly RegisterField _mbar = new RegisterField(12,31);
        /// <summary>
        /// Eight bits wide (4 to 11), values 0 to 255.
        /// </summary>
        private readonly RegisterField _memsize = new RegisterField(4, 11);
        private readonly RegisterField _prefetch = new RegisterField(3);
        private readonly RegisterField _typ = new RegisterField(1, 2);
        private readonly RegisterField _memspace = new RegisterField(0);

        #endregion register field declarations

        #region constructors

        public Spibar0MmioRegister(uint regData)
            : base(regData)
        {
        }

        /// <summary>
        /// Hides the base 64-bit RegisterValue and returns the low 32 bits.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #endregion constructors

        #region register field properties
        // Base SPI Memory-Mapped I/O Base Address.
        public ulong Mbar
        {
            get { return ReadRegisterBits(_mbar); }
            set { WriteRegisterBits(_mbar, value); }
        }

        // memsize 0x2000 refers to 8kB of register space
        public ulong Memsize
        {
            get { return ReadRegisterBits(_memsize); }
            set { WriteRegisterBits(_memsize, value); }
        }


        // Prefetch (PREF) - Hardware Initialized: 0 = Prohibits prefetching.
        public ulong Prefetch
        {
            get { return ReadRegisterBits(_prefetch); }
            set { WriteRegisterBits(_prefetch, value); }
        }

        // Type (TYP) - Hardware Initialized: 00 = 32-bit memory Base Address.
        public ulong Type
        {
            get { return ReadRegisterBits(_typ); }
            set { WriteRegisterBits(_typ, value); }
        }

        // Memory Space (MEMSPACE) - Hardware Initialized: 0 = Software Safety Net Indicates Memory Space.
        public ulong Memspace
        {
            get { return ReadRegisterBits(_memspace); }
            set { WriteRegisterBits(_memspace, value); }
        }

        #endregion

    }
}
