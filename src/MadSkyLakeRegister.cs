/*
 * Decodes a 32-bit value into a two-bit DDR field, a one-bit Ch_L flag and a seven-bit Ch_S field,
 * with reserved fields between and above them. Unlike the other MAD layouts it declares no
 * RegisterValue, so the base ulong property is the only one.
 */
namespace Intel.PVT.Common
{
    public class MadSkyLakeRegister : Register
    {
        #region register field declarations

        //offset 0x5000
        private readonly RegisterField _reserved3 = new RegisterField(19, 31);
        /// <summary>
        /// Bits 12-18, length 7: 0x00010010 gives Ch_S (0x10010 &gt;&gt; 12) &amp; 0x7F = 0x10,
        /// Ch_L 1 and DDR 0.
        /// </summary>
        private readonly RegisterField _ch_s = new RegisterField(12, 18);
        private readonly RegisterField _reserved2 = new RegisterField(5, 11);
        private readonly RegisterField _ch_l = new RegisterField(4);
        private readonly RegisterField _reserved1 = new RegisterField(2, 3);
        private readonly RegisterField _ddr = new RegisterField(0, 1);
        #endregion

        public MadSkyLakeRegister(uint regData)
            : base(regData)
        {
        }

        #region register field properties

        public ulong Reserved3
        {
            get { return ReadRegisterBits(_reserved3); }
            set { WriteRegisterBits(_reserved3, value); }
        }
        // CH_S Address
        public ulong Ch_S
        {
            get { return ReadRegisterBits(_ch_s); }
            set { WriteRegisterBits(_ch_s, value); }
        }
        

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        //CH_L Address.
        public ulong Ch_L
        {
            get { return ReadRegisterBits(_ch_l); }
            set { WriteRegisterBits(_ch_l, value); }
        }
        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }
        public ulong DDR
        {
            get { return ReadRegisterBits(_ddr); }
            set { WriteRegisterBits(_ddr, value); }
        }
        #endregion

        /// <summary>
        /// Shared static value, equal to the other MAD layouts; nothing in this class reads it.
        /// </summary>
        public static uint RegisterOffset = 0x5000;

    }
}
