/*
 * Wraps a 32-bit FDOD value as one field with bounds 0 to 31, so FlashDescriptorSectionData
 * carries the same bits as RegisterValue, returned as a ulong through the base class's
 * ReadRegisterBits instead of a uint.
 */
namespace Intel.PVT.Common
{
    public class FdodRegister : Register
    {
        #region Fields

        private readonly RegisterField _fdsd = new RegisterField(0, 31);

        #endregion

        #region Constructors

        public FdodRegister(uint regData)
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

        public ulong FlashDescriptorSectionData
        {
            get { return ReadRegisterBits(_fdsd); }
            set { WriteRegisterBits(_fdsd, value); }
        }
        #endregion
    }
}
