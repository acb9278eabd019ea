/*
 * Wraps a 32-bit FLMAP1 value as five fields, each read and written through the base class's bit
 * helpers: a PCH strap length and base address, a master count and base address, and one reserved
 * range.
 */
namespace Intel.PVT.Common
{
    public class FlMap1Register : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 24–31, 16–23, 10–15, 8–9 and 0–7 cover bits 0 through 31 once each. The low
        /// half repeats FlMap0Register's layout, with NumberOfMasters in the same two bits as
        /// NumberOfComponents there.
        /// </summary>
        private readonly RegisterField _psl = new RegisterField(24, 31);
        private readonly RegisterField _fpsba = new RegisterField(16, 23);
        private readonly RegisterField _reserved = new RegisterField(10, 15);
        private readonly RegisterField _nm = new RegisterField(8, 9);
        private readonly RegisterField _fmba = new RegisterField(0, 7);

        #endregion

        #region Constructors

        public FlMap1Register(uint regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong PCHStrapLength
        {
            get { return ReadRegisterBits(_psl); }
            set { WriteRegisterBits(_psl, value); }
        }

        public ulong FlashPCHStrapBaseAddress
        {
            get { return ReadRegisterBits(_fpsba); }
            set { WriteRegisterBits(_fpsba, value); }
        }

        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            set { WriteRegisterBits(_reserved, value); }
        }

        public ulong NumberOfMasters
        {
            get { return ReadRegisterBits(_nm); }
            set { WriteRegisterBits(_nm, value); }
        }

        public ulong FlashMasterBaseAddress
        {
            get { return ReadRegisterBits(_fmba); }
            set { WriteRegisterBits(_fmba, value); }
        }
        #endregion
    }
}
