namespace Intel.PVT.Common
{
    /// <summary>
    /// Sends raw TPM commands and returns the raw responses.
    /// </summary>
    public interface ITpmCmdRsp
    {
        /// <summary>
        /// Submits a command to the Tpm and returns the resulting data
        /// </summary>
        /// <param name="cmd">Command array to send to the TPM</param>
        /// <param name="rsp">Response array from the TPM</param>
        /// <returns>0 for success, otherwise an error code</returns>
        uint submit(byte[] cmd, out byte[] rsp);

        /// <summary>
        /// Submits a command to the Tpm and returns the resulting data
        /// </summary>
        /// <param name="tpmCmd">Command array to send to the TPM</param>
        /// <returns>Response array from the TPM</returns>
        byte[] GetTpmCmdRspPair(byte[] tpmCmd);

        /// <summary>
        /// Submits a command to the Tpm 2.0 and returns the resulting data
        /// </summary>
        /// <param name="numberOfBytes">Size of the command in bytes</param>
        /// <param name="tpmCmd">Command array to send to the TPM</param>
        /// <returns>Response array from the TPM</returns>
        byte[] GetTpm20CmdRspPair(byte[] numberOfBytes, byte[] tpmCmd);
    }
}
