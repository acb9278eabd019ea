/*
 * One PCH instance: identification (name, device id, Bdf, function number, per-family flags,
 * offsets) plus Get/Write pairs for its typed registers. Each Write takes the same register type
 * that its matching Get returns, so a change goes through read, edit, write.
 */
namespace Intel.PVT.Common
{
    using Intel.PVT.Detection.Platform.PlatformLib.PciExpress;

    public interface IPch
    {
        /// <summary>
        /// Both overloads return a new IPch instead of changing this one; the first uses the given
        /// IMmio for register access.
        /// </summary>
        IPch GetNewPchInstance(IMmio mmioSource);
        IPch GetNewPchInstance();
        string PchName { get; }
        ushort DeviceID { get; }
        BdfEx Bdf { get; }
        uint SPIBAROffset { get; }
        uint MEIDevice { get; }
        uint GbEDevice { get; }
        uint FunctionNumber { get; }
        ushort FlashProtectionValue { get; }
        uint MbarbRegisterOffset { get; }

        bool IsCougarPointPch { get; }
        bool IsLynxPointPch { get; }
        bool IsWildcatPointPch { get; }
        bool IsPatsburgPch { get; }
        bool IsPantherPointPch { get; }
        bool IsWellsburgPch { get; }
        bool IsSunrisePointPch { get; }
        bool IsLewisburgPch { get; }
        bool IsKabyPointPch { get; }
        bool IsCannonPointPch { get; }
        bool IsCometPointPch { get; }
        bool IsTigerPointPch { get; }
        bool IsAlderPointPch { get; }
        uint GetSpibarAddress();
        uint GetRcrb();
        FdocRegister GetFdocRegister();
        void WriteFdocRegister(FdocRegister fdocReg);
        FdodRegister GetFdodRegister();
        void WriteFdodRegister(FdodRegister fdodReg);
        OptypeRegister GetOpTypeRegister();
        OpmenuRegister GetOpMenuRegister();
        void WriteOpTypeRegister(OptypeRegister optypeReg);
        void WriteOpMenuRegister(OpmenuRegister opmenuReg);
        /// <summary>
        /// Overload that reads OPMENU from an explicitly supplied base address.
        /// </summary>
        OpmenuRegister GetOpMenuRegister(ulong baseAddress);
        SsfsRegister GetSsfsRegister();
        void WriteSsfsRegister(SsfsRegister ssfsReg);
        SsfcLowRegister GetssfcLowRegister();
        void WriteSsfcLowRegister(SsfcLowRegister ssfcLowReg);
        SsfcHighRegister GetssfcHighRegister();
        void WriteSsfcHighRegister(SsfcHighRegister ssfcHighReg);
        /// <summary>
        /// The count is a byte, so one call returns at most 255 bytes.
        /// </summary>
        byte[] ReadFDataRegisters(byte numOfBytesToRead);
        void ClearFDataRegisters();
        /// <summary>
        /// FADDR uses the generic Register type, unlike the typed wrappers around it.
        /// </summary>
        Register GetFAddrRegister();
        void WriteFAddrRegister(Register faddrRegister);
        HsfsRegister GetBiosHsfs();
        void WriteBiosHsfs(HsfsRegister hsfsReg);
        HsfstsCtrlRegister GetHsfstsCtrlRegister();
        void WriteHsfstsCtrlRegister(HsfstsCtrlRegister hsfstsctrlReg);
    }
}
