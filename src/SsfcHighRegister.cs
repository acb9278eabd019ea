/*
 * Wraps the 16-bit upper part of SSFC as a data byte count, a DataCycle bit, SME, a three-bit
 * SpiCycleFrequency code and a reserved range, each read and written through the base class's bit
 * helpers.
 */
namespace Intel.PVT.Common
{
    /// <summary>
    /// Represents the SSFC Register in the SPI MMIO Memory Map.
    /// </summary>
    public class SsfcHighRegister : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 11–15, 8–10, 7, 6 and 0–5 cover bits 0 through 15 once each. DataByteCount is
        /// six bits, 0 to 63, and SpiCycleFrequency is three bits, 0 to 7.
        /// </summary>
        private readonly RegisterField _reserved = new RegisterField(11, 15);
        private readonly RegisterField _scf = new RegisterField(8, 10);
        private readonly RegisterField _sme = new RegisterField(7);
        private readonly RegisterField _ds = new RegisterField(6);
        private readonly RegisterField _dbc = new RegisterField(0, 5);

        #endregion

        #region Constructors

        public SsfcHighRegister(ushort regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// The getter keeps the low 16 bits of RegisterData, matching the ushort the constructor
        /// takes.
        /// </summary>
        public ushort RegisterValue
        {
            get { return (ushort)RegisterData; }
            set { RegisterData = value; }
        }
        
        public ulong Reserved
        {
            get { return ReadRegisterBits(_reserved); }
            set { WriteRegisterBits(_reserved, value); }
        }

        public ulong SpiCycleFrequency
        {
            get { return ReadRegisterBits(_scf); }
            set { WriteRegisterBits(_scf, value); }
        }

        public ulong SME
        {
            get { return ReadRegisterBits(_sme); }
            set { WriteRegisterBits(_sme, value); }
        }

        public ulong DataCycle
        {
            get { return ReadRegisterBits(_ds); }
            set { WriteRegisterBits(_ds, value); }
        }

        public ulong DataByteCount
        {
            get { return ReadRegisterBits(_dbc); }
            set { WriteRegisterBits(_dbc, value); }
        }
        #endregion
    }
}
