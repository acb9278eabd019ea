/*
 * Holds one PCI device's location and identity values in read-only fields and formats them as a
 * single tab-separated line. The six-argument constructor sets function, subclass and class
 * interface to 0, while the nine-argument form stores all values as given.
 */
namespace Intel.PVT.Detection.Driver.DriverLib
{
    public class PciInfo
    {
        readonly ushort _bus;
        readonly ushort _device;
        readonly ushort _function;
        readonly ushort _vendorId;
        readonly ushort _deviceId;
        readonly ushort _subfunc;
        readonly byte _devBaseClass;
        readonly byte _devSubClass;
        readonly byte _devClassIf;

        /// <summary>
        /// No range checks are done here; in the other constructor the devFn argument becomes
        /// Function.
        /// </summary>
        public PciInfo(ushort bus, ushort device,
               ushort vendorId, ushort deviceId, ushort subfunc,
               byte devBaseClass)
        {
            _bus = bus;
            _device = device;
            _function = 0;  //deprecated
            _vendorId = vendorId;
            _deviceId = deviceId;
            _subfunc = subfunc;
            _devBaseClass = devBaseClass;
            _devSubClass = 0; //deprecated
            _devClassIf = 0; //deprecated
        }

        public PciInfo(ushort bus, ushort device, ushort devFn,
               ushort vendorId, ushort deviceId, ushort subfunc,
               byte devBaseClass, byte devSubclass, byte devClassIf)
        {
            _bus = bus;
            _device = device;
            _function = devFn;  //deprecated
            _vendorId = vendorId;
            _deviceId = deviceId;
            _subfunc = subfunc;
            _devBaseClass = devBaseClass;
            _devSubClass = devSubclass; //deprecated
            _devClassIf = devClassIf;//deprecated
        }

        public ushort Bus => _bus;
        public ushort Device => _device;
        public ushort Function => _function;
        public ushort VendorId => _vendorId;
        public ushort DeviceId => _deviceId;
        public ushort Subfunc => _subfunc;
        public byte DeviceClass => _devBaseClass;
        public byte DeviceSubClass => _devSubClass;
        public byte DeviceClassInterface => _devClassIf;

        public string AsString()
        {
            // Hex fields use X without padding, so VendorId 0x1234 and Subfunc 10 print as 0x1234
            // and 0xA. Bus, device and function print in decimal, for example BDF(0,2,0).
            return $"BDF({Bus},{Device},{Function}),\tVID: 0x{VendorId:X},\tDID: 0x{DeviceId:X},\tSubFunc: 0x{Subfunc:X},\tDevClass: 0x{DeviceClass:X},\tDevSubClass: 0x{DeviceSubClass:X},\tClassIF: 0x{DeviceClassInterface:X}";
        }
    }
}
