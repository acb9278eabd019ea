namespace Intel.PVT.Common
{
    /// <summary>
    /// Used to read and write MMIO registers on a remote machine.
    /// </summary>
    public interface IMmio
    {
        /// <summary>
        /// Reads a 64 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to read</param>
        /// <returns>a 64-bit value</returns>
        ulong MMIoRead_64(ulong physAddress);

        /// <summary>
        /// Reads a 32 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to read</param>
        /// <returns>a 32-bit value</returns>
        uint MMIoRead_32(ulong physAddress);

        /// <summary>
        /// Reads an 8 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to read</param>
        /// <returns>an 8-bit value</returns>
        byte MMIoRead_8(ulong physAddress);

        /// <summary>
        /// Writes to an 8 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to write</param>
        /// <param name="value">The 8-bit value to write</param>
        void MMIoWrite_8(ulong physAddress, byte value);

        /// <summary>
        /// Reads a 16 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to read</param>
        /// <returns>a 16-bit value</returns>
        ushort MMIoRead_16(ulong physAddress);

        /// <summary>
        /// Writes to an 16 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to write</param>
        /// <param name="value">The 16-bit value to write</param>
        void MMIoWrite_16(ulong physAddress, ushort value);

        /// <summary>
        /// Writes to an 32 bit MMIo register.
        /// </summary>
        /// <param name="physAddress">The physical base address of the MMIO register to write</param>
        /// <param name="value">The 32-bit value to write</param>
        void MMIoWrite_32(ulong physAddress, uint value);
    }
}
