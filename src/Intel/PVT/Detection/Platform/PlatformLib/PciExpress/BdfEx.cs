/*
 * Identifies a PCI Express function by segment, bus, device and function as an immutable value
 * type with value equality, so it can serve as a dictionary or set key. Only the ushort
 * constructor checks ranges against MAX_BUS, MAX_DEV and MAX_FUN; the byte constructors store
 * values unchecked. Both three-argument constructors set the segment to 0.
 */
using System;
using Intel.PVT.Common;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Detection.Platform.PlatformLib.PciExpress
{
    public struct BdfEx : IEquatable<BdfEx>
    {
        public const ushort MAX_SEG = 65535;
        public const ushort MIN_SEG = 0;
        public const byte MAX_BUS = 255;
        public const byte MIN_BUS = 0;
        public const byte MAX_DEV = 31;
        public const byte MIN_DEV = 0;
        public const byte MAX_FUN = 7;
        public const byte MIN_FUN = 0;

        private readonly ushort _segment;
        private readonly byte _bus;
        private readonly byte _device;
        private readonly byte _function;

        /// <summary>
        /// Out-of-range input is logged before ArgumentOutOfRangeException is thrown; for example,
        /// dev 32 fails because MAX_DEV is 31. Int constants that fit in a byte bind to the byte
        /// overload instead and skip this check.
        /// </summary>
        public BdfEx(ushort bus, ushort dev, ushort fun)
        {
            if (bus > MAX_BUS || dev > MAX_DEV || fun > MAX_FUN)
            {
                var msg = string.Format("Attempting to create out of range BDF({0},{1},{2}", bus, dev, fun);
                Logger.Write(msg, "BdfEx", (int)EntLibLogPriority.Error);
                throw new ArgumentOutOfRangeException(msg);
            }

            _segment = 0;
            _bus = (byte)bus;
            _device = (byte)dev;
            _function = (byte)fun;
        }

        public BdfEx(byte bus, byte device, byte function)
        {
            _segment = 0;
            _bus = bus;
            _device = device;
            _function = function;
        }


        public BdfEx(ushort seg, byte bus, byte device, byte function)
        {
            _segment = seg;
            _bus = bus;
            _device = device;
            _function = function;
        }


        #region accessors

        public ushort Segment => _segment;
        public byte Bus => _bus;
        public byte Device => _device;
        public byte Function => _function;

        #endregion

        public string AsString()
        {
            // For example, bus 0, device 3, function 1 with no segment prints SBDF(0,0,3,1).
            return $"SBDF({_segment},{_bus},{_device},{_function})";
        }

        #region generated equals

        public override bool Equals(object obj)
        {
            if (!(obj is BdfEx))
            {
                return false;
            }
            var ex = (BdfEx)obj;
            return Equals(ex);
        }

        public bool Equals(BdfEx other)
        {
            return (_segment == other._segment && _bus == other._bus && _device == other._device &&
                    _function == other._function);
        }

        /// <summary>
        /// Each field is folded in by multiplying by 397 and XOR-ing, so values that Equals treats
        /// as equal always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = _segment.GetHashCode();
            hashCode = (hashCode * 397) ^ (_bus.GetHashCode());
            hashCode = (hashCode * 397) ^ (_device.GetHashCode());
            hashCode = (hashCode * 397) ^ (_function.GetHashCode());
            return hashCode;
        }

        #endregion

    }
}
