/*
 * Decodes a 32-bit value with three two-bit channel fields in bits 0-5, a reserved field in bits
 * 6-9, flag bits 10 and 11, and reserved bits 12-31. Each property reads or writes its field in
 * the base RegisterData through a RegisterField. The layout differs from MadHaswellRegister only
 * at bit 11, which has its own Ddr4 property here.
 */
using System;

namespace Intel.PVT.Common
{
    public class MadBroadWellRegister : Register
    {
        #region register field declarations

        //offset 0x5000
        private readonly RegisterField _reserved = new RegisterField(12, 31);
        /// <summary>
        /// Example: 0xC26 reads as Ddr4 1, Lpddr 1, Reserved2 0, Ch_c 2, Ch_b 1 and Ch_a 2.
        /// </summary>
        private readonly RegisterField _ddr4 = new RegisterField(11);
        private readonly RegisterField _lpddr = new RegisterField(10);
        private readonly RegisterField _rsvd = new RegisterField(6, 9);
        private readonly RegisterField _ch_c = new RegisterField(4, 5);
        private readonly RegisterField _ch_b = new RegisterField(2, 3);
        private readonly RegisterField _ch_a = new RegisterField(0, 1);

        #endregion register field declarations

        #region constructors

        public MadBroadWellRegister(uint regData)
            : base(regData)
        {
        }

        /// <summary>
        /// Hides the base ulong property and truncates to 32 bits on read.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #endregion constructors

        #region register field properties
        public ulong Reserved
        {
            get
            {
                return ReadRegisterBits(_reserved);
            }

            set
            {
                WriteRegisterBits(_reserved, value);
            }
        }

        public ulong Ddr4
        {
            get
            {
                return ReadRegisterBits(_ddr4);
            }

            set
            {
                // Writing 2 needs two bits for this one-bit field, so the base logs it and stores
                // 2 & 1 = 0 in bit 11.
                WriteRegisterBits(_ddr4, value);
            }
        }

        // Channel LP-DDR Indication
        public ulong Lpddr
        {
            get
            {
                return ReadRegisterBits(_lpddr);
            }

            set
            {
                WriteRegisterBits(_lpddr, value);
            }
        }

        public ulong Reserved2
        {
            get
            {
                return ReadRegisterBits(_rsvd);
            }

            set
            {
                WriteRegisterBits(_rsvd, value);
            }
        }

        // CH_C Address: Memory Channel C Address.
        public ulong Ch_c
        {
            get
            {
                return ReadRegisterBits(_ch_c);
            }

            set
            {
                // Clears only bits 4-5 before writing, so Ch_b and Ch_a keep their values.
                WriteRegisterBits(_ch_c, value);
            }
        }
        // CH_B Address
        public ulong Ch_b
        {
            get
            {
                return ReadRegisterBits(_ch_b);
            }

            set
            {
                WriteRegisterBits(_ch_b, value);
            }
        }
        // CH_A Address
        public ulong Ch_a
        {
            get
            {
                return ReadRegisterBits(_ch_a);
            }

            set
            {
                WriteRegisterBits(_ch_a, value);
            }
        }
    
        #endregion

        /// <summary>
        /// Static and not readonly, shared by all instances; nothing in this class reads it.
        /// </summary>
        public static uint RegisterOffset = 0x5000;

    }
}
