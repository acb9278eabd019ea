/*
 * ACM values: date, revision, chipset table version and start address as ulong, plus header and
 * chipset table dumps as TableData.
 */
namespace Intel.PVT.Common
{
    using Intel.PVT.Detection;

    public interface IACMData
    {
        ulong GetAcmDate();
        ulong GetAcmRevision();
        ulong GetAcmChipsetTableVersion();
        TableData GetAcmHeaderDump();
        TableData GetAcmChipsetTableDump();
        ulong GetAcmStartAddress();
    }
}
