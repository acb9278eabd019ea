/*
 * Wraps a 16-bit HSFS status value as nine fields: the single-bit flags FDONE, FCERR, AEL, SCIP,
 * FDOPSS, FDV and FLOCKDN, a two-bit BERASE value and one reserved range. Unlike most registers
 * here, the constructor and RegisterValue use ushort, so the base value is built from and read
 * back as 16 bits.
 */
namespace Intel.PVT.Common
{
    public class HsfsRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 15, 14, 13, 6–12, 5, 3–4, 2, 1 and 0 cover bits 0 through 15 once each.
        /// FLOCKDN, FDV, FDOPSS, SCIP, AEL, FCERR and FDONE sit at the same positions in the low
        /// half of HsfstsCtrlRegister, where bits 3–4 are reserved instead of holding BERASE.
        /// </summary>
        private readonly RegisterField _flockdnField = new RegisterField(15);
        private readonly RegisterField _fdvField = new RegisterField(14);
        private readonly RegisterField _fdopssField = new RegisterField(13);
        private readonly RegisterField _reservedField = new RegisterField(6, 12);
        private readonly RegisterField _scipField = new RegisterField(5);
        private readonly RegisterField _beraseField = new RegisterField(3, 4);
        private readonly RegisterField _aelField = new RegisterField(2);
        private readonly RegisterField _fceerField = new RegisterField(1);
        private readonly RegisterField _fdoneField = new RegisterField(0);

        #endregion

        #region Constructors

        public HsfsRegister(ushort regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter casts RegisterData down to ushort, keeping only its low 16 bits, and the
        /// setter stores the ushort back.
        /// </summary>
        public ushort RegisterValue
        {
            get { return (ushort)RegisterData; }
            set { RegisterData = value; }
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

        public ulong RESERVED
        {
            get { return ReadRegisterBits(_reservedField); }
            set { WriteRegisterBits(_reservedField, value); }
        }

        public ulong SCIP
        {
            get { return ReadRegisterBits(_scipField); }
            set { WriteRegisterBits(_scipField, value); }
        }

        public ulong BERASE
        {
            get { return ReadRegisterBits(_beraseField); }
            set { WriteRegisterBits(_beraseField, value); }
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
