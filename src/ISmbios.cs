using System.Collections.Generic;

namespace Intel.PVT.Common
{
    /// <summary>
    /// SMBIOS table access; tables are returned as raw byte arrays.
    /// </summary>
    public interface ISmbios
    {
        /// <summary>
        /// Retrieves a Read-Only collection of Bios tables
        /// </summary>
        /// <returns>a list of the bios tables</returns>
        List<byte[]> GetBiosTables();

        /// <summary>
        /// Retrieves a Read-Only collection of Bios tables, which match the given type.
        /// </summary>
        /// <param name="tableType">type of table to retrieve, or 0xffffffff (-1) for all tables</param>
        /// <returns>lists of the bios tables</returns>
        List<byte[]> GetBiosTables(uint tableType);

        /// <summary>
        /// Major and minor version together, for example 2 and 7, give the SMBIOS version 2.7.
        /// </summary>
        byte GetSMBIOSMajorVersion();
        byte GetSMBIOSMinorVersion();

        /// <summary>
        /// tableNumber selects the table type, tableIndex picks which instance of that type, and
        /// offset is counted from the start of that table.
        /// </summary>
        byte GetTableByte(uint tableNumber, int tableIndex, int offset);
        /// <summary>
        /// Returns a byte, so reported sizes cannot exceed 255.
        /// </summary>
        byte GetTableSize(uint tableNumber, int sizeOffset);
        /// <summary>
        /// Retrieves a word (16-bits) from SMBios structure
        /// </summary>
        /// <param name="tableNumber">The table number</param>
        /// <param name="tableIndex">Index of table to get from</param>
        /// <param name="offset">Offset from the begining of the table to get from </param>
        /// <returns>Word from SMBios</returns>
        /// <remarks>Table must contain at least offset+1 bytes</remarks>
        ushort GetTableWord(uint tableNumber, int tableIndex, int offset);
        /// <summary>
        /// Same addressing as GetTableWord; the table must hold at least offset plus 3 bytes.
        /// </summary>
        uint GetTableDWord(uint tableNumber, int tableIndex, int offset);
        /// <summary>
        /// Needs at least offset plus 7 bytes in the table.
        /// </summary>
        ulong GetTableQWord(uint tableNumber, int tableIndex, int offset);
        /// <summary>
        /// Unlike the readers above, the first argument here is named tableType and the second
        /// tableNumber.
        /// </summary>
        string GetTableString(uint tableType, int tableNumber, int stringStart, int stringNumber);
    }
}
