/*
 * Selects DMI, RTC or SPI, numbered 0 to 2.
 */
namespace Intel.PVT.Common
{
    public enum PCRDeviceType
    {
        DMI = 0,
        RTC,
        SPI
    }
}
