/*
 * Reflects over the Marketing resource class and checks that it exposes exactly 610 public static
 * string properties, that none returns null or empty text, and that three sample names give their
 * display strings.
 */
using System.Linq;
using System.Reflection;
using Intel.PVT.Common.Resources;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class MarketingTests
    {
        [Fact]
        public void EveryNameReturnsItsText()
        {
            var names = typeof(Marketing).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToList();

            Assert.Equal(610, names.Count);
            // The property name is passed as the failure message, so a blank entry is reported by
            // name.
            Assert.All(names, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            Assert.Equal("Intel\u00ae QM87 Chipset", Marketing.QM87);
            Assert.Equal("Intel\u00ae Core\u2122 i7-9xxxK Processor", Marketing.CPUMOD_I7_K_9);
            Assert.Equal("Windows 8.1", Marketing.OS_WIN_BLUE);
        }
    }
}
