/*
 * Collects small static helpers: decimal truncation of doubles and a process-wide setting for an
 * attachment folder. It also holds WMI queries used to test whether an installed signed driver
 * reports a given compatible id.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Linq;
using System.Management;

namespace Intel.PVT.Common
{
    public class Utilities
    {
        /// <summary>
        /// Shared by all callers in the process; null until SetMobileMarkAttachementLocation is
        /// called.
        /// </summary>
        private static string _mobileMarkAttachmentFolder;
        #region Public Methods.

        /// <summary>
        /// Truncates a given double to number of total digits after the decimal point.
        /// </summary>
        /// <param name="value"> Input value.</param>
        /// <param name="totalDigits"> Total number of digits.</param>
        /// <returns> Truncated double value.</returns>
        public static double Truncate(double value, int totalDigits)
        {
            // Scales up, drops the fraction toward zero and scales back: Truncate(3.14159, 2)
            // gives 314.159, then 314, then 3.14. Negative values also move toward zero, so -3.149
            // gives -3.14.
            double temp = Math.Pow(10, totalDigits);
            return Math.Truncate(value * temp) / temp;
        }

        public static void SetMobileMarkAttachementLocation(string value)
        {
            _mobileMarkAttachmentFolder = value;
        }

        public static string GetMobileMarkAttachementLocation()
        {
            return _mobileMarkAttachmentFolder;
        }
        #endregion Public Methods.
    }
    #region Helper Classes.

    public class WmiHelper
    {
        /// <summary>
        /// returns true if there is a driver with the CompatibleID 
        /// </summary>
        /// <returns></returns>
        public static bool DoesCompatibleDriverExists(string targetCompatId)
        {
            // Scans every Win32_PnPSignedDriver instance and returns true at the first whose
            // CompatID contains targetCompatId as an ordinal, case-sensitive substring. Drivers
            // with a null or empty CompatID are skipped. The collection is disposed on both exits,
            // and a log entry is written only when nothing matched.
            using (var drivers = QueryWmi(@"root\CIMV2", "Win32_PnPSignedDriver"))
            foreach (var obj in drivers)
            {
                var compatID = ((ManagementObject)obj).Properties["CompatID"];
                if (compatID.Value != null && !String.IsNullOrEmpty(compatID.Value.ToString()))
                {

                    if (((String)compatID.Value).Contains(targetCompatId))
                    {
                        return true;
                    }

                }
            }
            Logger.Write(String.Format("WMI_HELPER: Did not find driver: ID name {0}", targetCompatId), "WMI_HELPER", (int)EntLibLogPriority.Info);
            return false;

        }

        /// <summary>
        /// SelectQuery accepts a bare class name such as Win32_PnPSignedDriver as well as a full
        /// query. The searcher is disposed before returning, but the collection is not; the caller
        /// owns it and should dispose it, as DoesCompatibleDriverExists does with using.
        /// </summary>
        public static ManagementObjectCollection QueryWmi(string wmiNamespace, string wmiQuery)
        {
            var scope = new ManagementScope(wmiNamespace);
            var query = new SelectQuery(wmiQuery);

            ManagementObjectCollection resultCollection;

            using (var search = new ManagementObjectSearcher(scope, query))
                resultCollection = search.Get();
            return resultCollection;

        }

    }

    #endregion Helper Classes.
}
