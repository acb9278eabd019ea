/*
 * Wraps a 32-bit value as eighteen fields. The low 16 bits reuse HsfsRegister's flag positions,
 * and the upper 16 bits add control fields such as FGO, FCYCLE, WET, FDBC and FSMIE. Every
 * property delegates to the base class's ReadRegisterBits or WriteRegisterBits with its
 * RegisterField, so the class stores only field bounds over the base value. A static
 * RegisterOffset gives a byte offset for code that locates the register.
 */
namespace Intel.PVT.Common
{
    public class HsfstsCtrlRegister : Register
    {
        /// <summary>
        /// This is a fixed byte offset of 0x04. Nothing in this class reads it, so it serves only
        /// callers that compute the register's address.
        /// </summary>
        public static readonly uint RegisterOffset = 0x04;

        #region Fields

        /// <summary>
        /// Bounds run from bit 31 down, 31, 30, 24–29, 22–23, 21, 17–20 and 16, then continue
        /// through the lower half to bit 0. Together they cover all 32 bits once each, and a single
        /// number marks a one-bit field.
        /// </summary>
        private readonly RegisterField _fsmie = new RegisterField(31);
        private readonly RegisterField _reserved4 = new RegisterField(30);
        /// <summary>
        /// FDBC is six bits wide, 0 to 63, and FCYCLE further down is four bits, 0 to 15.
        /// </summary>
        private readonly RegisterField _fdbc = new RegisterField(24, 29);
        private readonly RegisterField _reserved3 = new RegisterField(22, 23);
        private readonly RegisterField _wet = new RegisterField(21);
        private readonly RegisterField _fcycle = new RegisterField(17, 20);
        private readonly RegisterField _fgo = new RegisterField(16);
        private readonly RegisterField _flockdnField = new RegisterField(15);
        private readonly RegisterField _fdvField = new RegisterField(14);
        private readonly RegisterField _fdopssField = new RegisterField(13);
        /// <summary>
        /// Bits 11 and 12 carry WRSDIS and PRR34LOCKDN here, while HsfsRegister folds them into its
        /// reserved range 6–12. Bits 3–4, which hold BERASE there, are reserved here, so the two
        /// classes read those positions differently.
        /// </summary>
        private readonly RegisterField _prr34Lockdn = new RegisterField(12);
        private readonly RegisterField _wrsdis = new RegisterField(11);
        private readonly RegisterField _reserved2 = new RegisterField(6, 10);
        private readonly RegisterField _scipField = new RegisterField(5);
        private readonly RegisterField _reserved1 = new RegisterField(3, 4);
        private readonly RegisterField _aelField = new RegisterField(2);
        private readonly RegisterField _fceerField = new RegisterField(1);
        private readonly RegisterField _fdoneField = new RegisterField(0);

        #endregion

        #region Constructors

        public HsfstsCtrlRegister(uint regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter narrows RegisterData to uint, and the setter stores a whole 32-bit value, so
        /// all fields can be read or replaced at once.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong FSMIE
        {
            get { return ReadRegisterBits(_fsmie); }
            set { WriteRegisterBits(_fsmie, value); }
        }

        public ulong RESERVED4
        {
            get { return ReadRegisterBits(_reserved4); }
            set { WriteRegisterBits(_reserved4, value); }
        }

        public ulong FDBC
        {
            get { return ReadRegisterBits(_fdbc); }
            set { WriteRegisterBits(_fdbc, value); }
        }

        public ulong RESERVED3
        {
            get { return ReadRegisterBits(_reserved3); }
            set { WriteRegisterBits(_reserved3, value); }
        }

        public ulong WET
        {
            get { return ReadRegisterBits(_wet); }
            set { WriteRegisterBits(_wet, value); }
        }

        public ulong FCYCLE
        {
            get { return ReadRegisterBits(_fcycle); }
            set { WriteRegisterBits(_fcycle, value); }
        }

        public ulong FGO
        {
            get { return ReadRegisterBits(_fgo); }
            set { WriteRegisterBits(_fgo, value); }
        }

        public ulong FLOCKDN
        {
            get { return ReadRegisterBits(_flockdnField); }
            set { WriteRegisterBits(_flockdnField, value); }
        }

        public ulong FDV
        {
            get { return ReadRegisterBits(_fdvField); }
            set { WriteRegisterBits(_fdvField, value); }
        }

        public ulong FDOPSS
        {
            get { return ReadRegisterBits(_fdopssField); }
            set { WriteRegisterBits(_fdopssField, value); }
        }

        public ulong PRR34LOCKDN
        {
            get { return ReadRegisterBits(_prr34Lockdn); }
            set { WriteRegisterBits(_prr34Lockdn, value); }
        }

        public ulong WRSDIS
        {
            get { return ReadRegisterBits(_wrsdis); }
            set { WriteRegisterBits(_wrsdis, value); }
        }

        public ulong RESERVED2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong SCIP
        {
            get { return ReadRegisterBits(_scipField); }
            set { WriteRegisterBits(_scipField, value); }
        }

        public ulong RESERVED1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        public ulong AEL
        {
            get { return ReadRegisterBits(_aelField); }
            set { WriteRegisterBits(_aelField, value); }
        }

        public ulong FCERR
        {
            get { return ReadRegisterBits(_fceerField); }
            set { WriteRegisterBits(_fceerField, value); }
        }

        public ulong FDONE
        {
            get { return ReadRegisterBits(_fdoneField); }
            set { WriteRegisterBits(_fdoneField, value); }
        }
        #endregion
    }
}
