/*
 * Read-only TPM status: version and revision numbers, spec revision and level, state flags, vendor
 * string, LCP and AUX index details, and IsValid.
 */
namespace RalveTec
{
    public interface ITpmLibAPI
    {
        int TpmMajorVersion { get; }

        int TpmMinorVersion { get; }
        int TpmRevMajor { get; }
        int TpmRevMinor { get; }
        int SpecRevision { get; }
        int SpecLevel { get; }
        int SpecErrataRev { get; }
        bool NvmLocked { get; }
        bool Owned { get; }
        bool Enabled { get; }
        bool Activated { get; }
        string Vendor { get; }
        int LcpIndexType { get; }
        int LcpIndexMajorVersion { get; }
        int LcpIndexSize { get; }
        int AuxIndexSize { get; }
        bool LcpIndexLocked { get; }
        bool IsValid { get; }
    }
}
