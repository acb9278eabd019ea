/*
 * Wraps a 32-bit FLMAP0 value as six fields: component and region base addresses, counts of
 * components and regions, and two reserved ranges, each accessed through the base class's bit
 * helpers using the bounds below.
 */
namespace Intel.PVT.Common
{
    public class FlMap0Register : Register
    {
        #region Fields

        /// <summary>
        /// The bounds 27–31, 24–26, 16–23, 10–15, 8–9 and 0–7 cover bits 0 through 31 once each.
        /// The two base addresses are eight bits (0–255), NumberOfRegions is three bits (0–7) and
        /// NumberOfComponents is two bits (0–3).
        /// </summary>
        private readonly RegisterField _reserved2 = new RegisterField(27, 31);
        private readonly RegisterField _nr = new RegisterField(24, 26);
        private readonly RegisterField _frba = new RegisterField(16, 23);
        private readonly RegisterField _reserved1 = new RegisterField(10, 15);
        private readonly RegisterField _nc = new RegisterField(8, 9);
        private readonly RegisterField _fcba = new RegisterField(0, 7);

        #endregion

        #region Constructors

        public FlMap0Register(uint regData)
            : base(regData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter narrows RegisterData to uint, and the setter stores the uint back as the
        /// whole register.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }

        public ulong NumberOfRegions
        {
            get { return ReadRegisterBits(_nr); }
            set { WriteRegisterBits(_nr, value); }
        }

        public ulong FlashRegionBaseAddress
        {
            get { return ReadRegisterBits(_frba); }
            set { WriteRegisterBits(_frba, value); }
        }

        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        public ulong NumberOfComponents
        {
            get { return ReadRegisterBits(_nc); }
            set { WriteRegisterBits(_nc, value); }
        }

        public ulong FlashComponentBaseAddress
        {
            get { return ReadRegisterBits(_fcba); }
            set { WriteRegisterBits(_fcba, value); }
        }
        #endregion
    }
}
