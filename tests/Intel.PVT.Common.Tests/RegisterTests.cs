/*
 * Tests Register, which keeps an integer value and reads or writes bit fields within it, and its
 * subclasses whose properties name fixed fields. The cases trace sample values through those
 * fields, the static bit helpers, length-limited and length-free writes, and 64-bit fields. A last
 * case checks the split between Equals, which needs matching classes, and ==, which compares
 * values only.
 */
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void RegisterClassesReadAndWriteTheirNamedFields()
        {
            // Base 0x123 is in the low bits and limit 0xABC starts at bit 16; writing 0x1FFF there
            // gives 0x1FFF0000 | 0x123.
            var freg = new Freg4Register(0x0ABC0123);
            Assert.Equal(0xABCul, freg.RegionLimit);
            Assert.Equal(0x123ul, freg.RegionBase);
            freg.RegionLimit = 0x1FFF;
            Assert.Equal(0x1FFF0123u, freg.RegisterValue);

            // 0x8A sets bits 7, 3 and 1, read as lock-down 1, read configuration 0b10 and lock
            // enable 1; writing 1 to bit 0 and 0b01 to the read configuration leaves bits 7, 2, 1
            // and 0 set, which is 0x87.
            var bios = new BiosControlRegister(0x8A);
            Assert.Equal(1ul, bios.BiosInterfaceLockDown);
            Assert.Equal(2ul, bios.SpiReadConfiguration);
            Assert.Equal(1ul, bios.LockEnable);
            bios.WriteProtectDisable = 1;
            bios.SpiReadConfiguration = 1;
            Assert.Equal((byte)0x87, bios.RegisterValue);

            var vsccn = new VSCCNRegister(0x80002015);
            Assert.Equal(1ul, vsccn.ComponentPropertyParameterTableValid);
            Assert.Equal(0x20ul, vsccn.EraseOpcode);
            Assert.Equal(1ul, vsccn.BlockSectorEraseSize);
            Assert.Equal(1ul, vsccn.WriteGranularity);

            // BERASE 3 sets bits 3 and 4, adding 0x18 to 0x8005 to give 0x801D.
            var hsfs = new HsfsRegister(0x8005);
            Assert.Equal(1ul, hsfs.FLOCKDN);
            Assert.Equal(1ul, hsfs.AEL);
            Assert.Equal(0ul, hsfs.SCIP);
            hsfs.BERASE = 3;
            Assert.Equal((ushort)0x801D, hsfs.RegisterValue);
        }

        [Fact]
        public void StaticBitHelpers()
        {
            Assert.True(Register.GetSingleBit(0x10, 4));
            Assert.False(Register.GetSingleBit(0x10, 3));
            Assert.True(Register.GetSingleBit(0x8000000000000000, 63));
            // 0xF0 shifted right by 4 is 0xF, and cut to 3 bits it is 0x7.
            Assert.Equal(0x7u, Register.GetBitRange(0xF0, 4, 3));
            Assert.Equal(1u, Register.GetBitRange(0x2, 1, 1));
            Assert.Equal(0xFFFFFFFFu, Register.GetBitRange(0xFFFFFFFF, 0, 32));
            // A field spans both of its end bits, so bits 8 to 15 make a field 8 long.
            Assert.Equal((byte)8, new RegisterField(8, 15).FieldLength);
        }

        [Fact]
        public void WritesAreMaskedToTheField()
        {
            var register = new Register(0xFFFFFFFFul);
            // 0x1A is cut to its low 4 bits, 0xA, before it replaces bits 4-7, so bit 8 is
            // untouched.
            register.WriteRegisterBits(4, 4, 0x1A);
            Assert.Equal(0xFFFFFFAFul, register.RegisterValue);

            // Without a length only the bits the value needs are written.
            register.WriteRegisterBits(8, 1);
            Assert.Equal(0xFFFFFFAFul, register.RegisterValue);
            // 0x10 needs 5 bits, so bits 8-12 become 10000, which clears bits 8-11 and leaves bit
            // 12 set.
            register.WriteRegisterBits(8, 0x10);
            Assert.Equal(0xFFFFF0AFul, register.RegisterValue);

            // A zero length or an offset past bit 63 writes nothing.
            register.WriteRegisterBits(0, 0, 0);
            register.WriteRegisterBits(64, 1, 1);
            Assert.Equal(0xFFFFF0AFul, register.RegisterValue);
            Assert.Equal(0xAul, register.ReadRegisterBits(4, 4));
            Assert.Equal(0xFFFFF0AFul << 4, register << 4);
        }

        [Fact]
        public void SixtyFourBitFieldsKeepEveryBit()
        {
            var register = new Register(ulong.MaxValue);
            Assert.Equal(ulong.MaxValue, register.ReadRegisterBits(0, 64));

            // 2^48 - 1 needs 48 bits; bit 48 of the register stays set.
            register.WriteRegisterBits(0, 0xFFFFFFFFFFFFul);
            Assert.Equal(ulong.MaxValue, register.RegisterValue);

            register.WriteRegisterBits(0, 64, 0x8000000000000001ul);
            Assert.Equal(0x8000000000000001ul, register.RegisterValue);
        }

        [Fact]
        public void EqualsNeedsTheSameClassButOperatorComparesDataOnly()
        {
            var a = new Freg4Register(5u);
            var b = new Freg4Register(5u);
            var other = new FregSunrisePointRegister(5u);

            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.False(a.Equals(other));
            Assert.True(a == other);
            Assert.False(a != b);
            Assert.False(a == null);
        }
    }
}
