/*
 * Splits a value into manufacturer, capacity and memory type bytes, each read or written through
 * the base class's bit helpers.
 */
namespace Intel.PVT.Common
{
    public class JedecIdOpCodeResponse : Register
    {
        #region Fields

        /// <summary>
        /// The fields take bits 16–23, 8–15 and 0–7. Bits 24–31 belong to no field and are
        /// reachable only through RegisterValue. The properties below are listed low byte first,
        /// the reverse of this order.
        /// </summary>
        private readonly RegisterField _memoryType = new RegisterField(16, 23);
        private readonly RegisterField _capacity = new RegisterField(8, 15);
        private readonly RegisterField _manufacturer = new RegisterField(0, 7);

        #endregion

        #region Constructors

        public JedecIdOpCodeResponse(uint regData)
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

        public ulong Manufacturer
        {
            get { return ReadRegisterBits(_manufacturer); }
            set { WriteRegisterBits(_manufacturer, value); }
        }

        public ulong Capacity
        {
            get { return ReadRegisterBits(_capacity); }
            set { WriteRegisterBits(_capacity, value); }
        }

        public ulong MemoryType
        {
            get { return ReadRegisterBits(_memoryType); }
            set { WriteRegisterBits(_memoryType, value); }
        }
        #endregion
    }
}
