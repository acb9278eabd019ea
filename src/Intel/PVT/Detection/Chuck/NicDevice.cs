/*
 * Holds one network adapter's hardware ID, description, driver-enabled flag, driver version and
 * MAC address, set once and exposed read-only.
 */
namespace Intel.PVT.Detection.Chuck
{
    public class NicDevice
    {
        private string _hwID;
        private string _description;
        private bool _driverEnabled;
        private string _driverVersion;
        private string _macAddress;

        public string HwID => _hwID;
        public string Description => _description;
        public bool DriverEnabled => _driverEnabled;
        public string DriverVersion => _driverVersion;
        public string MACAddress => _macAddress;

        /// <summary>
        /// Values are stored as given with no validation, so null strings stay null.
        /// </summary>
        public NicDevice(string hwid, string description, bool driverEnabled, string driverVersion, string macAddress)
        {
            _hwID = hwid;
            _description = description;
            _driverEnabled = driverEnabled;
            _driverVersion = driverVersion;
            _macAddress = macAddress;
        }
    }
}
