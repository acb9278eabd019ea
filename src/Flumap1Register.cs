/*
 * Wraps a 32-bit FLUMAP1 value as a VSCC table base address, its length and a reserved upper half,
 * each read and written through the base class's bit helpers.
 */
namespace Intel.PVT.Common
{
    public class Flumap1Register : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 16–31, 8–15 and 0–7 cover all 32 bits. The base address and the length are
        /// one byte each, so each ranges from 0 to 255.
        /// </summary>
        private readonly RegisterField _reserved = new RegisterField(16, 31);
        private readonly RegisterField _vtl = new RegisterField(8, 15);
        private readonly RegisterField _vtba = new RegisterField(0, 7);

        #endregion


        #region Constructors

        public Flumap1Register(uint regData)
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

        public ulong VsccTableLength
        {
            get { return ReadRegisterBits(_vtl); }
            set { WriteRegisterBits(_vtl, value); }
        }

        public ulong VsccTableBaseAddress
        {
            get { return ReadRegisterBits(_vtba); }
            set { WriteRegisterBits(_vtba, value); }
        }
        #endregion
    }
}
