/*
 * Covers smaller helpers of Intel.PVT.Common: CpuIdMsr64BitService's static state and logging
 * callback, DataSetOpsData statistics, Utilities truncation and the stored attachment location,
 * GenericList as a list, and PCI location equality and text formatting. The inputs are small
 * enough that each expected number can be checked by hand.
 */
using System;
using System.Linq;
using Intel.PVT.Detection.Driver.DriverLib;
using Intel.PVT.Detection.Platform.PlatformLib.PciExpress;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class CpuIdMsr64BitServiceTests
    {
        [Fact]
        public void PipeServiceIsNullOutsideTheToolsAndCloseServiceResetsIt()
        {
            // Read twice and expected null both times; after CloseService(true) it must still be
            // null, with Was64BitAppInitialized false.
            Assert.Null(CpuIdMsr64BitService.PipeService);
            Assert.Null(CpuIdMsr64BitService.PipeService);
            CpuIdMsr64BitService.CloseService(true);
            Assert.Null(CpuIdMsr64BitService.PipeService);
            Assert.False(CpuIdMsr64BitService.Was64BitAppInitialized);
        }

        [Fact]
        public void LoggerCallBackWritesTheHelpersMessageToTheLog()
        {
            using (var log = new LogCapture())
            {
                new LoggerCallBack().LoggingCallback("MSR 0x1A0 read");
                // Single throws when there are no entries or several in this category, so the
                // message must be logged exactly once.
                Assert.Equal("MSR 0x1A0 read", log.Single("CpuIdMsr64BitApp").Message);
            }
        }
    }

    public class DataSetOpsDataTests
    {
        [Fact]
        public void Statistics()
        {
            var set = new DataSetOpsData();
            set.Data.AddRange(new[] { 4m, 1m, 3m, 2m });
            Assert.Equal(1m, set.Min);
            Assert.Equal(4m, set.Max);
            // With an even count the median averages the two middle sorted values: 1, 2, 3, 4
            // gives (2+3)/2 = 2.5. Adding 10 gives five values, whose middle value is 3.
            Assert.Equal(2.5m, set.Med);
            Assert.Equal(10m, set.Sum);
            Assert.Equal(2.5m, set.Avg);

            set.Data.Add(10m);
            Assert.Equal(3m, set.Med);
        }

        [Fact]
        public void AnEmptyListThrows()
        {
            var set = new DataSetOpsData();
            // Min on an empty list throws a plain Exception with this message, and Avg throws as
            // well.
            Assert.Equal("List is empty.", Assert.Throws<Exception>(() => set.Min).Message);
            Assert.Throws<Exception>(() => set.Avg);
        }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void TruncateCutsTowardZeroAndTheAttachmentLocationIsKept()
        {
            // Digits are dropped rather than rounded, so -2.789 to one place gives -2.7, not -2.8;
            // negative values move toward zero.
            Assert.Equal(3.14, Utilities.Truncate(3.14159, 2));
            Assert.Equal(-2.7, Utilities.Truncate(-2.789, 1));
            Utilities.SetMobileMarkAttachementLocation("/tmp/mobilemark");
            Assert.Equal("/tmp/mobilemark", Utilities.GetMobileMarkAttachementLocation());
        }
    }

    public class GenericListTests
    {
        [Fact]
        public void ActsAsAList()
        {
            var list = new GenericList<int> { 3, 1 };
            // Inserting at index 1 places 2 between 3 and 1.
            list.Insert(1, 2);
            Assert.Equal(new[] { 3, 2, 1 }, list);
            list.Sort();
            Assert.Equal(new[] { 1, 2, 3 }, list.ToArray());
            Assert.Equal(2, list.IndexOf(3));
            Assert.True(list.Remove(2));
            Assert.False(list.Contains(2), "removed");
            list[0] = 7;
            list.RemoveAt(1);
            var copy = new int[2];
            // After the sort and removal the list is [1, 3]; setting [0] = 7 and RemoveAt(1) leave
            // [7]. CopyTo at index 1 keeps copy[0] at its default 0, so copy is [0, 7].
            list.CopyTo(copy, 1);
            Assert.Equal(new[] { 0, 7 }, copy);
            list.Clear();
            Assert.Empty(list);
        }
    }

    public class PciTests
    {
        [Fact]
        public void BdfExChecksRangesOnlyForUshortArguments()
        {
            // With ushort arguments, device 32 is out of range (PCI devices run 0 to 31 and
            // functions 0 to 7). The byte overload accepts 40 and 9 unchecked, as the last string
            // shows.
            Assert.Throws<ArgumentOutOfRangeException>(() => new BdfEx((ushort)0, (ushort)32, (ushort)0));
            Assert.Equal("SBDF(0,255,31,7)", new BdfEx((ushort)255, (ushort)31, (ushort)7).AsString());
            Assert.Equal("SBDF(0,0,40,9)", new BdfEx((byte)0, (byte)40, (byte)9).AsString());
        }

        [Fact]
        public void BdfExEquality()
        {
            // The four-argument form puts the segment first, matching the SBDF text below. Equal
            // fields must give equal hash codes, and a string with the same text is not equal.
            var a = new BdfEx(1, 0, 2, 3);
            Assert.True(a.Equals(new BdfEx(1, 0, 2, 3)));
            Assert.True(a.Equals((object)new BdfEx(1, 0, 2, 3)));
            Assert.Equal(a.GetHashCode(), new BdfEx(1, 0, 2, 3).GetHashCode());
            Assert.False(a.Equals(new BdfEx(0, 0, 2, 3)));
            Assert.False(a.Equals("SBDF(1,0,2,3)"));
        }

        [Fact]
        public void PciInfoAsString()
        {
            // The six-argument form has no function, subclass or class interface, and each prints
            // as 0. Numbers print in hex without padding, so class 6 shows as 0x6.
            Assert.Equal("BDF(0,31,0),\tVID: 0x8086,\tDID: 0xA2C8,\tSubFunc: 0x0,\tDevClass: 0x6,\tDevSubClass: 0x0,\tClassIF: 0x0",
                new PciInfo(0, 31, 0x8086, 0xA2C8, 0, 6).AsString());
            Assert.Equal("BDF(2,0,1),\tVID: 0x8086,\tDID: 0x1533,\tSubFunc: 0x3,\tDevClass: 0x2,\tDevSubClass: 0x0,\tClassIF: 0x1",
                new PciInfo(2, 0, 1, 0x8086, 0x1533, 3, 2, 0, 1).AsString());
        }
    }
}
