/*
 * Wraps an 8-bit SSFS status value as single-bit flags for cycle in progress, cycle done, flash
 * cycle error and access error log, plus reserved bits, each read and written through the base
 * class's bit helpers.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the SSFS Register in the SPI MMIO Memory Map.
    /// </summary>
    public class SsfsRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 5–7, 4, 3, 2, 1 and 0 cover bits 0 through 7 once each. The flag order
        /// differs from HsfsRegister: here SCIP is bit 0, cycle done is bit 2, FCERR is bit 3 and
        /// AEL is bit 4, where HsfsRegister uses bits 5, 0, 1 and 2.
        /// </summary>
        private readonly RegisterField _reserved2 = new RegisterField(5, 7);
        private readonly RegisterField _ael = new RegisterField(4);
        private readonly RegisterField _fcerr = new RegisterField(3);
        private readonly RegisterField _cycleDoneStatus = new RegisterField(2);
        private readonly RegisterField _reserved1 = new RegisterField(1);
        private readonly RegisterField _scip = new RegisterField(0);

        #endregion

        #region Constructors

        public SsfsRegister(byte regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// The getter keeps the low 8 bits of RegisterData, and the setter stores a full byte.
        /// </summary>
        public byte RegisterValue
        {
            get { return (byte)RegisterData; }
            set { RegisterData = value; }
        }
        
        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong AccessErrorLog
        {
            get { return ReadRegisterBits(_ael); }
            set { WriteRegisterBits(_ael, value); }
        }

        public ulong FlashCycleError
        {
            get { return ReadRegisterBits(_fcerr); }
            set { WriteRegisterBits(_fcerr, value); }
        }

        public ulong CycleDoneStatus
        {
            get { return ReadRegisterBits(_cycleDoneStatus); }
            set { WriteRegisterBits(_cycleDoneStatus, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        public ulong SpiCycleInProgress
        {
            get { return ReadRegisterBits(_scip); }
            set { WriteRegisterBits(_scip, value); }
        }
        #endregion
    }
}
