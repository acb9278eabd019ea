/*
 * Reads the CPU vendor string by querying WMI's Win32_Processor class and compares it with a fixed
 * vendor name. IsGenuineIntel calls GetCpuManufacturer on every access, so each read runs a new
 * WMI query.
 */
namespace Intel.PVT.Common
{
    using System;
    using System.Security.Principal;
    using System.Management;
    using System.Resources;
    using System.ServiceModel.Dispatcher;

    // Logging
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
    using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

    public class PlatformInfo
    {
        #region Constants

        private const string TARGET_MANUFACTURER = "GenuineIntel";

        #endregion

        #region Methods

        public static string GetCpuManufacturer()
        {
            ManagementScope wmiMgmtScope = new ManagementScope("root\\CIMV2");
            SelectQuery query = new SelectQuery("Win32_Processor");
            ManagementObjectCollection queryCollection;

            // The searcher is disposed once Get has returned the collection. The collection itself
            // is disposed by the using around the loop below.
            using (ManagementObjectSearcher wmiMgmtObjSearcher = new ManagementObjectSearcher(wmiMgmtScope, query))
            {
                queryCollection = wmiMgmtObjSearcher.Get();
            }

            // The value stays empty when the query returns no processors, which IsGenuineIntel
            // then reports as false.
            String manufacturer = "";
            using (queryCollection)
            foreach (ManagementObject mgmtObj in queryCollection)
            {
                // Only handle first CPU if multiple exist on system
                manufacturer = mgmtObj.Properties["Manufacturer"].Value.ToString();
                break;
            }

            return manufacturer;
        }

        #endregion

        #region Properties

        public static Boolean IsGenuineIntel
        {
            get
            {
                // String.Equals here is ordinal and case-sensitive, so only an exact match with
                // the constant counts.
                return GetCpuManufacturer().Equals(TARGET_MANUFACTURER);
            }
        }
        #endregion
    }
}
