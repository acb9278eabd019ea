/*
 * Tests the Serializeable base class with UVTVersion as its subject: XML round trips through a
 * string, a file path, a stream and an XmlReader, and the exceptions for empty, missing,
 * mismatched or unwritable input. UVTVersion's parsing, ordering and equality follow. TableData,
 * whose XML is a bracketed hex dump, is then read back through the standard XmlSerializer. Each
 * test class that writes files gets its own TempFolder, which xUnit disposes after every test.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Intel.PVT.Common.Exceptions;
using Intel.PVT.Detection;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so every test writes
    /// into a fresh folder that is then deleted.
    /// </summary>
    public class SerializeableTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();

        public void Dispose()
        {
            _folder.Dispose();
        }

        [Fact]
        public void RoundTripsThroughAStringAFileAndAStream()
        {
            var version = UVTVersion.Make("1.2.3.4");

            string xml;
            version.Serialize(out xml);
            Assert.StartsWith("<?xml", xml);
            Assert.Contains("<VersionString>1.2.3.4</VersionString>", xml);
            var fromText = new UVTVersion();
            fromText.Deserialize(xml);
            Assert.Equal(version, fromText);

            string path = _folder.PathOf("version.xml");
            // The file already exists, so the round trip shows that Serialize replaces its
            // contents.
            File.WriteAllText(path, "old");
            version.Serialize(path);
            var fromPath = new UVTVersion();
            fromPath.Deserialize(path);
            Assert.Equal(4u, fromPath.BuildNumber);

            // XmlReader reads on from the stream's position, so a successful read shows that the
            // returned stream starts at its beginning.
            using (MemoryStream stream = Serializeable.SerializeTo(version))
            using (XmlReader reader = XmlReader.Create(stream))
            {
                var fromReader = new UVTVersion();
                fromReader.Deserialize(reader);
                Assert.Equal(version, fromReader);
            }
        }

        [Fact]
        public void BadInputIsRefused()
        {
            var version = new UVTVersion();
            Assert.Throws<XmlSerializeException>(() => version.Deserialize(""));
            // Deserialize(string) also takes a path, so a missing file is reported as a
            // FileNotFoundException rather than as bad XML.
            Assert.StartsWith("Invalid Deserialization FileNotFoundException",
                Assert.Throws<XmlSerializeException>(() => version.Deserialize(_folder.PathOf("missing.xml"))).Message);
            // Well-formed XML with another root element fails differently from unreadable text.
            var mismatch = Assert.Throws<ConformanceEngineException>(() => version.Deserialize("<Other/>"));
            Assert.Equal("XML and object mismatch.", mismatch.Message);
            Assert.Throws<ConformanceEngineException>(() => version.Serialize(_folder.PathOf("no/such/dir/v.xml")));
            Assert.Throws<XmlSerializeException>(() => Serializeable.Serialize(null));

            string existing = _folder.PathOf("existing.xml");
            File.WriteAllText(existing, "old");
            // Value's getter throws while the object is written, and the existing file keeps its
            // old text afterwards.
            Assert.Throws<XmlException>(() => new Unserializable().Serialize(existing));
            Assert.Equal("old", File.ReadAllText(existing));
        }
    }

    /// <summary>
    /// The empty setter keeps Value a read-write property for XmlSerializer, and the throwing
    /// getter makes every serialization of it fail.
    /// </summary>
    public class Unserializable : Serializeable
    {
        public string Value
        {
            get { throw new InvalidOperationException(); }
            set { }
        }
    }

    /// <summary>
    /// Holds a TableData field before another element, so reading First must stop at its own end
    /// tag for Name to be read.
    /// </summary>
    public class TwoTables
    {
        public TableData First;
        public string Name;
    }

    public class UVTVersionTests
    {
        [Fact]
        public void MakeParsesTheFourParts()
        {
            // Surrounding spaces are trimmed before the four dot-separated parts are parsed.
            var version = UVTVersion.Make(" 12.3.45.6789 ");
            Assert.Equal("12.3.45.6789", version.VersionString);
            Assert.Equal(new uint[] { 12, 3, 45, 6789 },
                new[] { version.MajorReleaseNumber, version.MinorReleaseNumber, version.HotFixNumber, version.BuildNumber });
            Assert.Equal("12.3.45.6789", version.ToString());
            Assert.Equal("1.0.0.0", UVTVersion.PvtVersionInfo().VersionString);
        }

        [Fact]
        public void MalformedVersionsAreRefused()
        {
            Assert.Throws<InvalidUvtFormatException>(() => UVTVersion.Make(null));
            Assert.Throws<InvalidUvtFormatException>(() => UVTVersion.Make("1.2.3"));
            Assert.Throws<InvalidUvtFormatException>(() => new UVTVersion("1.2.3.x"));
        }

        [Fact]
        public void ComparesPartByPart()
        {
            var v = UVTVersion.Make("2.5.1.100");
            // Parts are compared in order from major to build: hotfix 1 < 2 decides the result
            // even though build 100 > 0.
            Assert.True(v < UVTVersion.Make("2.5.2.0"));
            Assert.True(v > UVTVersion.Make("2.4.9.9999"));
            Assert.True(v >= UVTVersion.Make("2.5.1.100"));
            Assert.True(v <= UVTVersion.Make("3.0.0.0"));
            Assert.True(v == UVTVersion.Make("2.5.1.100"));
            Assert.True(v != null);
            Assert.Equal(-1, v.CompareTo(UVTVersion.Make("2.5.1.101")));
            // A null operand throws instead of ordering first, while != null still answers true.
            Assert.Throws<InvalidValueException>(() => v.CompareTo(null));
            Assert.Throws<InvalidValueException>(() => null < v);
        }

        [Fact]
        public void EqualsComparesTheNumericParts()
        {
            var v = UVTVersion.Make("1.2.3.4");
            Assert.True(v.Equals(new UVTVersion("1.2.3.4")));
            Assert.Equal(v.GetHashCode(), new UVTVersion("1.2.3.4").GetHashCode());
            // "01" parses to 1, so equality and the hash code follow the numbers, not the text.
            Assert.True(v.Equals(new UVTVersion("01.2.3.4")));
            Assert.Equal(v.GetHashCode(), new UVTVersion("01.2.3.4").GetHashCode());
            Assert.False(v.Equals(new UVTVersion("1.2.3.5")));
            Assert.True(v == new UVTVersion("01.2.3.4"));
            Assert.False(v.Equals("1.2.3.4"));
        }
    }

    public class TableDataTests
    {
        private static string Write(TableData table)
        {
            var text = new StringWriter();
            new XmlSerializer(typeof(TableData)).Serialize(text, table);
            return text.ToString();
        }

        private static TableData Read(string xml)
        {
            return (TableData)new XmlSerializer(typeof(TableData)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void HexDumpRoundTrips()
        {
            var bytes = new byte[20];
            for (int i = 0; i < bytes.Length; i++)
            {
                // The byte cast wraps past 0xFF, so the 20 bytes run from F0 to FF and then from
                // 00 to 03.
                bytes[i] = (byte)(0xF0 + i);
            }
            var table = new TableData(bytes);

            string xml = Write(table);
            string nl = Environment.NewLine;
            // Each row holds 16 bytes after a four-digit hex offset, with an extra gap after the
            // eighth byte, and sits on its own line indented four tabs; the closing tag is on a
            // line indented three tabs.
            Assert.Contains(nl + "\t\t\t\t[0000]   F0 F1 F2 F3 F4 F5 F6 F7   F8 F9 FA FB FC FD FE FF " +
                            nl + "\t\t\t\t[0010]   00 01 02 03 " + nl + "\t\t\t</TableData>", xml);
            var back = Read(xml);
            Assert.Equal(table, back);
            Assert.Equal(table.GetHashCode(), back.GetHashCode());
            Assert.Equal(table, Read(Write(back)));

            // The reader also accepts a row without indentation and with a single space after the
            // offset.
            var pair = (TwoTables)new XmlSerializer(typeof(TwoTables)).Deserialize(new StringReader(
                "<TwoTables><First>[0000] 01 02</First><Name>acm</Name></TwoTables>"));
            Assert.Equal(new byte[] { 1, 2 }, pair.First.Bytes);
            Assert.Equal("acm", pair.Name);

            Assert.Contains(">// Not Found!<", Write(new TableData()));
            // The marker text written for an empty table reads back as no bytes.
            Assert.Empty(Read("<TableData>\t\t// Not Found!</TableData>").Bytes);
        }

        [Fact]
        public void MalformedDumpsAreRefused()
        {
            // XmlSerializer wraps the reader's exception, so the message is on InnerException.
            Assert.Equal("Unbalanced number of delimiters in the raw byte tabledata",
                Assert.Throws<InvalidOperationException>(() => Read("<TableData>[0000 01 02</TableData>")).InnerException.Message);
            Assert.IsType<FormatException>(Assert.Throws<InvalidOperationException>(() => Read("<TableData>[0000] 0G</TableData>")).InnerException);
        }

        [Fact]
        public void EqualityComparesEveryByte()
        {
            var table = new TableData(new byte[] { 1, 2 });
            Assert.False(table.Equals(new TableData(new byte[] { 1, 3 })));
            Assert.False(table.Equals(new TableData(new byte[] { 1, 2, 0 })));
            Assert.False(table.Equals((object)null));
        }
    }
}
