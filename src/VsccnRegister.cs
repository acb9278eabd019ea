/*
 * Two layouts of a 32-bit register, each read and written field by field through the base Register
 * methods. VSCCNRegister splits the value into flags at bits 23 and 31, an eight-bit EraseOpcode
 * in bits 8-15 and several small fields below it. BiosSfdpnVSCCNRegister keeps only two flags, at
 * bits 31 and 30, with bits 0-29 reserved.
 */
using System.Collections.Generic;


namespace Intel.PVT.Common
{
    public class VSCCNRegister : Register
    {
        #region register field declarations

        /// <summary>
        /// The fields cover all 32 bits without overlap; reserved ranges fill bits 16-22 and 24-30.
        /// </summary>
        private readonly RegisterField _cpptv = new RegisterField(31);
        private readonly RegisterField _reserved2 = new RegisterField(24, 30);

        //Locked Vendor Component List
        private readonly RegisterField _lvcl = new RegisterField(23);
        private readonly RegisterField _reserved1 = new RegisterField(16, 22);
        /// <summary>
        /// (8, 15) gives offset 8 and length 8: 0x80002005 reads EraseOpcode 0x20,
        /// ComponentPropertyParameterTableValid 1, WriteGranularity 1 and BlockSectorEraseSize 1.
        /// </summary>
        private readonly RegisterField _eo = new RegisterField(8, 15);
        /// <summary>
        /// Three bits wide, so QuadEnableRequirements reads 0 to 7.
        /// </summary>
        private readonly RegisterField _qer = new RegisterField(5, 7);
        private readonly RegisterField _wews = new RegisterField(4);
        private readonly RegisterField _wsr = new RegisterField(3);
        private readonly RegisterField _wg = new RegisterField(2);
        private readonly RegisterField _bes = new RegisterField(0, 1);

        #endregion register field declarations

        public VSCCNRegister(uint regData)
            : base(regData)
        {
        }

        /// <summary>
        /// Hides the base ulong property and truncates to 32 bits on read.
        /// </summary>
        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #region register field properties

        // Vendor Component Parameter Table Valid for VSCC0, VSCC1
        public ulong ComponentPropertyParameterTableValid
        {
            get { return ReadRegisterBits(_cpptv); }
            set { WriteRegisterBits(_cpptv, value); }
        }
        public ulong Reserved2
        {
            get { return ReadRegisterBits(_reserved2); }
            set { WriteRegisterBits(_reserved2, value); }
        }
        public ulong VendorComponentLock
        {
            get { return ReadRegisterBits(_lvcl); }
            set { WriteRegisterBits(_lvcl, value); }
        }
        public ulong Reserved1
        {
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }
        public ulong EraseOpcode
        {
            get { return ReadRegisterBits(_eo); }
            // Writing 0x1D8 needs nine bits; the base logs it and stores 0xD8, leaving bits 0-7
            // and 16-31 unchanged.
            set { WriteRegisterBits(_eo, value); }
        }

        // Quad Enable Requirements
        public ulong QuadEnableRequirements
        {
            get { return ReadRegisterBits(_qer); }
            set { WriteRegisterBits(_qer, value); }
        }
        public ulong WriteEnableOnWriteStatus
        {
            get { return ReadRegisterBits(_wews); }
            set { WriteRegisterBits(_wews, value); }
        }

        // Write Status Required
        public ulong WriteStatusRequired
        {
            get { return ReadRegisterBits(_wsr); }
            set { WriteRegisterBits(_wsr, value); }
        }

        // Write Granularity
        public ulong WriteGranularity
        {
            get { return ReadRegisterBits(_wg); }
            set { WriteRegisterBits(_wg, value); }
        }

        // Block/Sector Erase Sizes
        public ulong BlockSectorEraseSize
        {
            get { return ReadRegisterBits(_bes); }
            set { WriteRegisterBits(_bes, value); }
        }

        #endregion
    }

    /// <summary>
    /// Equals(object) also compares GetType, so this class and VSCCNRegister never match through
    /// Equals, while == compares only the held value.
    /// </summary>
    public class BiosSfdpnVSCCNRegister : Register
    {
        #region register field declarations

        private readonly RegisterField _cpptv = new RegisterField(31);
        /// <summary>
        /// The vendor lock sits at bit 30 here but at bit 23 in VSCCNRegister, so the same raw
        /// value reads differently in the two classes.
        /// </summary>
        private readonly RegisterField _vcl = new RegisterField(30);
        /// <summary>
        /// Reserved takes bits 0-29, so writing it replaces every bit that VSCCNRegister decodes
        /// below bit 30.
        /// </summary>
        private readonly RegisterField _reserved1 = new RegisterField(0, 29);

        #endregion register field declarations

        public BiosSfdpnVSCCNRegister(uint regData)
            : base(regData)
        {
        }

        public uint RegisterValue
        {
            get { return (uint)RegisterData; }
            set { RegisterData = value; }
        }

        #region register field properties

        // Vendor Component Parameter Table Valid for VSCC0, VSCC1
        public ulong ComponentPropertyParameterTableValid
        {
            get { return ReadRegisterBits(_cpptv); }
            set { WriteRegisterBits(_cpptv, value); }
        }

        public ulong VendorComponentLock
        {
            get { return ReadRegisterBits(_vcl); }
            set { WriteRegisterBits(_vcl, value); }
        }

        public ulong Reserved1
        {
            // A read of 0x80002005 returns 0x2005 here.
            get { return ReadRegisterBits(_reserved1); }
            set { WriteRegisterBits(_reserved1, value); }
        }

        #endregion
    }
}
