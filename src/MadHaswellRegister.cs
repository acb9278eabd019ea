/*
 * Decodes the same 32-bit layout as MadBroadWellRegister, except that bit 11 belongs to Reserved,
 * which spans bits 11-31, so there is no Ddr4 property. Properties read and write their fields
 * through the base ReadRegisterBits and WriteRegisterBits.
 */
using System;

namespace Intel.PVT.Common
{
    public class MadHaswellRegister : Register
    {
        #region register field declarations

        //offset 0x5000
        private readonly RegisterField _reserved = new RegisterField(11,31);
        /// <summary>
        /// Example: 0xC26 gives Reserved 1 (from bit 11), Lpddr 1, Ch_c 2, Ch_b 1 and Ch_a 2.
        /// </summary>
        private readonly RegisterField _lpddr = new RegisterField(10);
        private readonly RegisterField _rsvd = new RegisterField(6,9);
        private readonly RegisterField _ch_c = new RegisterField(4,5);
        private readonly RegisterField _ch_b = new RegisterField(2,3);
        private readonly RegisterField _ch_a = new RegisterField(0,1);
        #endregion

        public MadHaswellRegister(uint regData)
            : base(regData)
        {
        }

        public uint RegisterValue
        {
            // Truncates to 32 bits, dropping anything above bit 31 in RegisterData.
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #region register field properties

        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            // Reserved is 21 bits wide, so setting it to 0 clears bit 11 along with bits 12-31.
            set { WriteRegisterBits(_reserved, value); }
        }
        // Channel LP-DDR Indication
        public ulong Lpddr
        {
            get { return ReadRegisterBits(_lpddr); }
            set { WriteRegisterBits(_lpddr, value); }
        }

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_rsvd); }
            set { WriteRegisterBits(_rsvd, value); }
        }

        // CH_C Address: Memory Channel C Address.
        public ulong Ch_c
        {
            get { return ReadRegisterBits(_ch_c); }
            set { WriteRegisterBits(_ch_c, value); }
        }
        // CH_B Address
        public ulong Ch_b
        {
            get { return ReadRegisterBits(_ch_b); }
            set { WriteRegisterBits(_ch_b, value); }
        }
        // CH_A Address
        public ulong Ch_a
        {
            get { return ReadRegisterBits(_ch_a); }
            set { WriteRegisterBits(_ch_a, value); }
        }

        #endregion

        /// <summary>
        /// Shared static value, equal to the other MAD layouts; nothing in this class reads it.
        /// </summary>
        public static uint RegisterOffset = 0x5000;
       
    }
}
