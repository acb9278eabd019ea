/*
 * Wraps one 32-bit FDATAn value whose single field spans bounds 0 to 31, so FlashDataN and
 * RegisterValue both cover the whole word: FlashDataN returns a ulong through the base class's bit
 * helpers, and RegisterValue returns a uint.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the FDATAn Register in the SPI MMIO Memory Map.
    /// </summary>
    public class FdataNRegister : Register
    {
        #region Fields

        private readonly RegisterField _fdN = new RegisterField(0, 31);

        #endregion

        #region Constructors

        public FdataNRegister(uint regData)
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

        public ulong FlashDataN
        {
            get { return ReadRegisterBits(_fdN); }
            set { WriteRegisterBits(_fdN, value); }
        }
        #endregion
    }
}
