namespace Intel.PVT.Common
{
    /// <summary>
    /// Used to read an Input/Output port from a remote machine.
    /// </summary>
    public interface IIoRead
    {
        /// <summary>
        /// Reads an 8-bit input/output (IO) port.
        /// </summary>
        /// <param name="port">The port number to read</param>
        /// <returns>an 8-bit value</returns>
        uint ReadIoPort_8(uint port);

        /// <summary>
        /// Reads a 32-bit input/output (IO) port.
        /// </summary>
        /// <param name="port">The port number to read</param>
        /// <returns>a 32-bit value</returns>
        uint ReadIOPort_32(uint port);
    }
}
