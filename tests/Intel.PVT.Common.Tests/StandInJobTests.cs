/*
 * Tests helpers that log or read platform data. One test hooks a FormattedTraceListener into
 * System.Diagnostics.Trace and checks the column layout of the line written when BdfEx rejects an
 * out-of-range number. The WMI tests write an XML file of class elements and point WMI_REPOSITORY
 * at it before calling PlatformInfo and WmiHelper. Others run PowerShell snippets through
 * PowershellUtil and check, through LogCapture, what each exception type logs when it is
 * constructed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Intel.PVT.Common.Exceptions;
using Intel.PVT.Detection.Platform.PlatformLib.PciExpress;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class TraceFormatterTests
    {
        [Fact]
        public void FormatsALibraryLogLineInFixedColumns()
        {
            var output = new StringWriter();
            // The listener writes into a StringWriter, so the test reads the formatted output
            // without touching a file.
            using (var listener = new FormattedTraceListener(new TraceFormatter(null), output))
            {
                System.Diagnostics.Trace.Listeners.Add(listener);
                try
                {
                    Assert.Throws<ArgumentOutOfRangeException>(() => new BdfEx((ushort)256, (ushort)0, (ushort)0));
                }
                finally
                {
                    // Removing the listener in finally keeps Trace from writing to it after this
                    // test, even when the assertion fails.
                    System.Diagnostics.Trace.Listeners.Remove(listener);
                }
            }

            // File and line come from symbols, which Mono reads only when run with --debug.
            Match line = Regex.Match(output.ToString(),
                @"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d: \[Informat,              BdfEx\] <(.{25}), (.{4})> - Attempting to create out of range BDF\(256,0,0\r?\n$");
            // The pattern fixes the column widths: the source right-aligned in 19 characters, the
            // file name in 25 and the line number in 4, after a timestamp and before the message.
            Assert.True(line.Success, output.ToString());
            // Without symbols the file column is blank rather than missing, so both cases are
            // accepted.
            Assert.Contains(line.Groups[1].Value.Trim(), new[] { "", "BdfEx.cs" });
            Assert.Matches(@"^ *\d+$", line.Groups[2].Value);
        }
    }

    public class WmiTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();

        private void UseRepository(string xml)
        {
            string path = _folder.PathOf("wmi.xml");
            File.WriteAllText(path, xml);
            // The variable is process-wide, so Dispose clears it after each test.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            _folder.Dispose();
        }

        [Fact]
        public void IsGenuineIntelReadsTheFirstProcessorsManufacturer()
        {
            // The element and attribute names are written in two casings, and the expected result
            // is the first processor's manufacturer.
            UseRepository("<wmi><WIN32_PROCESSOR manufacturer='GenuineIntel'/><Win32_Processor Manufacturer='AuthenticAMD'/></wmi>");
            Assert.Equal("GenuineIntel", PlatformInfo.GetCpuManufacturer());
            Assert.True(PlatformInfo.IsGenuineIntel);

            UseRepository("<wmi><Win32_Processor Manufacturer='AuthenticAMD'/></wmi>");
            // A new file changes the answer, so the property reads the repository each time rather
            // than keeping its first result.
            Assert.False(PlatformInfo.IsGenuineIntel);
        }

        [Fact]
        public void NoProcessorGivesAnEmptyManufacturer()
        {
            // With no repository set, the manufacturer comes back empty, not null.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            Assert.Equal("", PlatformInfo.GetCpuManufacturer());
            Assert.False(PlatformInfo.IsGenuineIntel);
        }

        [Fact]
        public void DoesCompatibleDriverExistsFindsACompatIdSubstring()
        {
            // The first driver element has no CompatID and is passed over; &amp; is the XML escape
            // for the & in the searched ID.
            UseRepository("<wmi><Win32_PnPSignedDriver DeviceName='Disk'/>" +
                          "<Win32_PnPSignedDriver CompatID='PCI\\VEN_8086&amp;DEV_A0EF&amp;REV_20'/></wmi>");
            Assert.True(WmiHelper.DoesCompatibleDriverExists("VEN_8086&DEV_A0EF"));

            using (var log = new LogCapture())
            {
                Assert.False(WmiHelper.DoesCompatibleDriverExists("VEN_8086&DEV_9D3A"));
                // A miss is logged under the WMI_HELPER category with the ID that was looked for.
                Assert.Equal("WMI_HELPER: Did not find driver: ID name VEN_8086&DEV_9D3A", log.Single("WMI_HELPER").Message);
            }
        }

        [Fact]
        public void QueryWmiReturnsTheInstancesOfOneClass()
        {
            UseRepository("<wmi><Win32_Processor Name='a'/><Win32_BIOS Name='b'/><Win32_Processor Name='c'/></wmi>");
            var names = WmiHelper.QueryWmi(@"root\CIMV2", "SELECT * FROM Win32_Processor")
                .Cast<System.Management.ManagementObject>().Select(o => o.Properties["Name"].Value);
            // Only Win32_Processor instances come back, in document order, skipping the Win32_BIOS
            // element between them.
            Assert.Equal(new object[] { "a", "c" }, names);
        }
    }

    public class PowershellUtilTests
    {
        [Fact]
        public void InvokePowershellScriptReturnsTheFirstOutputLine()
        {
            // The script outputs 6 and 'second', but only the text of the first comes back; a
            // script with no output gives an empty string.
            Assert.Equal("6", PowershellUtil.InvokePowershellScript("2 * 3; 'second'"));
            Assert.Equal("", PowershellUtil.InvokePowershellScript("$null = 1"));
        }

        [Fact]
        public void InvokePowershellScriptThrowsWhenTheScriptWritesAnError()
        {
            // Writing to the error stream makes the call throw even after the script has produced
            // output.
            Assert.Throws<Exception>(() => PowershellUtil.InvokePowershellScript("'out'; Write-Error 'failed'"));
        }

        [Fact]
        public void InvokePowershellScriptBluetoothReturnsEveryLineAndIgnoresErrors()
        {
            // This variant returns every output object and drops the error written between them.
            var lines = PowershellUtil.InvokePowershellScript_bluetooth("'a'; Write-Error 'failed'; 'b'");
            Assert.Equal(new[] { "a", "b" }, lines.Select(o => o.ToString()));
            Assert.Empty(PowershellUtil.InvokePowershellScript_bluetooth("$null = 1"));
        }
    }

    public class ExceptionTests
    {
        [Fact]
        public void BvtExceptionLogsTheMethodThatCreatedIt()
        {
            using (var log = new LogCapture())
            {
                var e = new ImportExportException("Import failed", "Importer");
                // The log message names the method that created the exception, adds " error: ",
                // ends with a period, and is filed under the category given as the last argument.
                Assert.Equal("Intel.PVT.Common.Tests.ExceptionTests.BvtExceptionLogsTheMethodThatCreatedIt error: Import failed.",
                    log.Single("Importer").Message);
                Assert.Equal((int)EntLibLogPriority.Error, log.Single("Importer").Priority);
                Assert.Equal("Import failed", e.UserMessage);
                // In the three-argument form the first argument becomes UserMessage.
                Assert.Equal("Try again", new ImportExportException("Try again", "Import failed", "Importer").UserMessage);
            }
        }

        [Fact]
        public void XmlSerializeExceptionLogsItsCreatorAndKeepsItsMessage()
        {
            using (var log = new LogCapture())
            {
                var e = new XmlSerializeException("Bad XML", "Reader");
                // The logged text names the creator and adds "threw XmlSerializeException.", while
                // the exception's own Message stays unchanged.
                Assert.Equal("Intel.PVT.Common.Tests.ExceptionTests.XmlSerializeExceptionLogsItsCreatorAndKeepsItsMessage threw XmlSerializeException. Bad XML",
                    log.Single("Reader").Message);
                Assert.Equal("Bad XML", e.Message);
            }
        }

        [Fact]
        public void DetectionExceptionsLogTheirTypeAndMessage()
        {
            using (var log = new LogCapture())
            {
                new InvalidPathException("no path");
                new ConformanceEngineException("no match");
                new DetectionException("outer", new Exception("inner"));
                new EngineException("stopped");
                // The three detection exceptions log "Type: message" under DetEx, with the inner
                // exception's message appended; EngineException logs the same form under EngEx.
                Assert.Equal(new[]
                    {
                        "InvalidPathException: no path",
                        "ConformanceEngineException: no match",
                        "DetectionException: outer, InnerExcept Message: inner"
                    },
                    log.Entries.Where(e => e.Categories.Contains("DetEx")).Select(e => e.Message));
                Assert.Equal("EngineException: stopped", log.Single("EngEx").Message);
            }
        }
    }
}
