/*
 * Has the same shape as FaddrRegister: one 32-bit FADDR value split into reserved bits and a flash
 * linear address through the base class's bit helpers.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the FADDR Register in the SPI MMIO Memory Map.
    /// </summary>
    public class FaddrSkylakeRegister : Register
    {
        #region Fields

        /// <summary>
        /// The split moves two bits from the reserved part to the address, 27–31 and 0–26, so the
        /// address is 27 bits wide, up to 0x7FFFFFF, against 0x1FFFFFF in FaddrRegister.
        /// </summary>
        private readonly RegisterField _reserved = new RegisterField(27, 31);
        private readonly RegisterField _fla = new RegisterField(0, 26);

        #endregion

        #region Constructors

        public FaddrSkylakeRegister(uint regData)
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
