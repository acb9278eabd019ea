/*
 * Wraps a 32-bit FADDR value as two bit fields, a reserved upper part and a flash linear address,
 * each read and written through the base class's ReadRegisterBits and WriteRegisterBits using the
 * RegisterField bounds held below.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the FADDR Register in the SPI MMIO Memory Map.
    /// </summary>
    public class FaddrRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 25–31 and 0–24 cover bits 0 through 31 with no overlap, so the address takes
        /// 25 bits, at most 0x1FFFFFF.
        /// </summary>
        private readonly RegisterField _reserved = new RegisterField(25, 31);
        private readonly RegisterField _fla = new RegisterField(0, 24);

        #endregion

        #region Constructors

        public FaddrRegister(uint regData)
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

        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            set { WriteRegisterBits(_reserved, value); }
        }

        public ulong FlashLinearAddress
        {
            get { return ReadRegisterBits(_fla); }
            set { WriteRegisterBits(_fla, value); }
        }
        #endregion
    }
}
