/*
 * Wraps a 32-bit FDOC value as four fields, two reserved ranges around FDSS and FDSI, each read
 * and written through the base class's ReadRegisterBits and WriteRegisterBits.
 */
namespace Intel.PVT.Common
{
    public class FdocRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 15–31, 12–14, 2–11 and 0–1 cover bits 0 through 31 without overlap, so FDSS
        /// is three bits wide (0–7) and FDSI is ten bits wide (0–1023).
        /// </summary>
        private readonly RegisterField _reserved2Field = new RegisterField(15, 31);
        private readonly RegisterField _fdssField = new RegisterField(12, 14);
        private readonly RegisterField _fdsiField = new RegisterField(2, 11);
        private readonly RegisterField _reserved1Field = new RegisterField(0, 1);

        #endregion

        #region Constructors

        public FdocRegister(uint regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter narrows RegisterData to uint with an explicit cast, and the setter stores a
        /// whole 32-bit value back.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2Field); }
            set { WriteRegisterBits(_reserved2Field, value); }
        }

        public ulong FDSS
        {
            get { return ReadRegisterBits(_fdssField); }
            set { WriteRegisterBits(_fdssField, value); }
        }

        public ulong FDSI
        {
            get { return ReadRegisterBits(_fdsiField); }
            set { WriteRegisterBits(_fdsiField, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1Field); }
            set { WriteRegisterBits(_reserved1Field, value); }
        }
        #endregion
    }
}
