/*
 * CPUID leaf enum and the platform contract used by detection: CPUID queries, NIC listing, SMBIOS
 * table reads, temporary ACPI suspend or hibernate, and OS details.
 */
namespace Intel.PVT.Detection.Chuck
{
    using System.Collections.Generic;
    using System.Management.Automation;

    /// <summary>
    /// Values are CPUID leaf numbers; extended leaves start at 0x80000000.
    /// </summary>
    public enum CpuQueryType : uint
    {
        VendorID = 0,
        ProcessorInfo_FeatureBits = 1,
        Cache_TLBDescriptor = 2,
        SerialNumber = 3,
        DeterministicCacheParameters = 4,
        StructuredExtendedFeatureFlags = 7,
        FeaturesAndProcessorTopology = 11,
        GetHighestExtendedFunction = 0x80000000,
        /// <summary>
        /// Leaves 0x80000002 to 0x80000004 each yield 16 bytes of the 48-byte processor brand
        /// string, in this order.
        /// </summary>
        BrandString1 = 0x80000002,
        BrandString2 = 0x80000003,
        BrandString3 = 0x80000004,
        VirtualAndPhysicalAddressSizes = 0x80000008,
    }
    
    public interface IPlatformLib
    {
        /// <summary>
        /// ecxValue is the sub-leaf for leaves such as 4, 7 and 11; the four outputs receive the
        /// register values.
        /// </summary>
        void GetCpuId(CpuQueryType cpuQueryType, uint ecxValue, out uint value1, out uint value2, out uint value3, out uint value4);

        IList<NicDevice> GetNicDevices();

        List<byte[]> GetBiosTables(uint tableType);

        /// <summary>
        /// SMBIOS reads pick a table by type and by index among tables of that type, then read at a
        /// byte offset inside it.
        /// </summary>
        byte GetTableByte(uint tableType, int tableNumber, int offset);

        byte GetTableSize(uint tableType, int offset);

        ushort GetTableWord(uint tableType, int tableNumber, int offset);

        uint GetTableDWord(uint tableType, int tableNumber, int offset);

        ulong GetTableQWord(uint tableType, int tableNumber, int offset);

        string GetTableString(uint tableType, int tableNumber, int stringStart, int stringNumber);

        byte GetSMBIOSMajorVersion();

        byte GetSMBIOSMinorVersion();

        /// <summary>
        /// nSecs gives how long the temporary suspend lasts.
        /// </summary>
        bool AcpiSuspendTemporary(int nSecs, bool connectedStandy);

        bool AcpiHibernateTemporary(int nSecs);

        string GetOSServicePack();

        System.OperatingSystem GetOSVersion();
        bool IsPlatform64();
    }
}
