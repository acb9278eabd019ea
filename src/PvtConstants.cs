/*
 * Holds shared formatting constants: the invariant culture, and a timestamp pattern with seven
 * fractional-second digits and a signed hours:minutes offset.
 */
namespace Intel.PVT.Common
{
    using System.Globalization;

    public class PvtConstants
    {
        private static readonly CultureInfo PvtAppCulture = CultureInfo.InvariantCulture;
        public const string DATE_FORMAT_STRING = "yyyy-MM-ddTHH:mm:ss.fffffffzzz";
        public static CultureInfo AppCulture
        {
            get
            {
                return PvtAppCulture;
            }
        }
    }
}
