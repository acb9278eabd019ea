namespace Intel.PVT.Detection.Driver.DriverLib
{
    using System;
    using System.Collections.Generic;
    using Intel.PVT.Common;
    using Intel.PVT.Common.Exceptions;

    /// <summary>
    /// Driver-backed hardware access that combines MMIO with MSR, PCI, ACPI and IO port reads;
    /// being IDisposable, it must be disposed to release its resources.
    /// </summary>
    public interface IDriverLibAPI : IMmio, IDisposable
    {
        ulong ReadMSR(uint ulMSRToRead);
        /// <summary>
        /// PCI configuration read addressed by bus, device and function, with offset in bytes into
        /// the configuration space.
        /// </summary>
        uint GetPCIDeviceReg_32(uint bus, uint device, uint function, uint offset);
        ushort GetPCIDeviceReg_16(uint bus, uint device, uint function, uint offset);
        byte GetPCIDeviceReg_8(uint bus, uint device, uint function, uint offset);
        List<PciInfo> GetPciDevices();

        /// <summary>
        /// Returns the size, in bytes, of the specified system firmware table.
        /// </summary>
        /// <param name="sig">signature of the table, which is four, non-zero, ASCII characters. Accepted signatures can be found <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/ee417133(v=vs.85).aspx#table_signatures">here</see></param>
        /// <returns>The size, of the table, in bytes.</returns>
        /// <exception cref="BvtException"> if an error occurred calling the native function <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/ee417081">GetSystemFirmwareTable</see></exception>
        uint ACPI_GetTableSize(uint sig);

        /// <summary>
        /// Writes the specified system firmware table into the provided array in memory.
        /// </summary>
        /// <param name="tablePtr">A pointer to the buffer that receives the table data.</param>
        /// <param name="size">
        /// The size, in bytes, of the buffer pointed to by the pFirmwareTableBuffer parameter
        /// </param>
        /// <returns>The size, of the table, in bytes.</returns>
        /// <exception cref="BvtException"> if an error occurred calling the native function <see href="http://msdn.microsoft.com/en-us/library/windows/desktop/ee417207">GetSystemFirmwareTable</see></exception>
        uint ACPI_GetTable(byte[] tablePtr, uint size);

        /// <summary>
        /// Both IO port reads return a uint; the 8-bit read uses only its low byte.
        /// </summary>
        uint ReadIOPort_32(uint IOPort);
        uint ReadIOPort_8(uint IOPort);
    }
}
