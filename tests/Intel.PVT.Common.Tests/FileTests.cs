/*
 * Exercises the file helpers of Intel.PVT.Common on files in a TempFolder that each test class
 * owns and disposes after every test. FileAttachment is round-tripped through XML and back to
 * disk, and FileAttachmentList is built and searched. ZipHelper archives and extracts from both
 * paths and byte arrays, and XslUtils transforms an object, XML text or a file into a string or a
 * file. A FileAttachmentManifest section is read from a config file. Several cases fix refusals:
 * names that escape the target folder, empty or missing inputs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using Intel.PVT.Common.Exceptions;
using Ionic.Zip;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class FileAttachmentTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();
        /// <summary>
        /// Sizes and saved bytes are compared against this exact UTF-8 array.
        /// </summary>
        private readonly byte[] _content = Encoding.UTF8.GetBytes("platform log line\n");

        public void Dispose()
        {
            _folder.Dispose();
        }

        private FileInfo WriteFile(string name)
        {
            string path = _folder.PathOf(name);
            File.WriteAllBytes(path, _content);
            return new FileInfo(path);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AttachesAFileAndSavesItAgain(bool compress)
        {
            var attachment = new FileAttachment("Log", WriteFile("run.log"), compress);
            Assert.Equal("run.log", attachment.Name);
            Assert.Equal(_content.Length, attachment.Size);
            // With compress true the stored RawData must differ from the source bytes, and with
            // false it must match them; GetOriginalRawFileData must return the source either way.
            Assert.Equal(compress, !attachment.FileBinary.RawData.SequenceEqual(_content));
            Assert.Equal(_content, attachment.GetOriginalRawFileData());

            string xml;
            // Serialize returns the XML through an out parameter; the fresh attachment must get
            // back the same raw data, modification date and label.
            attachment.Serialize(out xml);
            var back = new FileAttachment();
            back.Deserialize(xml);
            Assert.Equal(attachment.FileBinary.RawData, back.FileBinary.RawData);
            Assert.Equal(attachment.DateModified, back.DateModified);
            Assert.Equal("Log", back.Label);

            var dest = _folder.Directory.CreateSubdirectory("out");
            back.SaveAttachment(dest);
            // The saved file takes the attachment's Name inside the given folder and holds the
            // original bytes, even when the data was stored compressed.
            Assert.Equal(_content, File.ReadAllBytes(Path.Combine(dest.FullName, "run.log")));
        }

        [Fact]
        public void ANameOutsideTheFolderIsRefused()
        {
            // A Name with a parent-directory step would land beside the target folder; the test
            // expects InvalidDataException and no file written there.
            var attachment = new FileAttachment("Log", WriteFile("run.log"), false) { Name = "../escaped.log" };
            var dest = _folder.Directory.CreateSubdirectory("out");
            Assert.Throws<InvalidDataException>(() => attachment.SaveAttachment(dest));
            Assert.False(File.Exists(_folder.PathOf("escaped.log")));
        }

        [Fact]
        public void AMissingFileGivesAnEmptyAttachment()
        {
            // A path to a file that does not exist still constructs; the test expects empty
            // RawData and a Size of zero rather than an exception.
            var attachment = new FileAttachment("Log", new FileInfo(_folder.PathOf("missing.log")), true);
            Assert.Empty(attachment.FileBinary.RawData);
            Assert.Equal(0, attachment.Size);
        }

        [Fact]
        public void FileAttachmentListCreateAndContains()
        {
            WriteFile("a.log");
            WriteFile("b.log");
            // The empty subdirectory must add no entry. Names are sorted before comparing because
            // listing order is not assumed.
            _folder.Directory.CreateSubdirectory("sub");

            var list = FileAttachmentList.Create(_folder.Directory, true);
            Assert.Equal(new[] { "a.log", "b.log" }, list.Select(a => a.Name).OrderBy(n => n));
            Assert.True(FileAttachmentList.Contains("b.log", list));
            // The lookup is case-sensitive: b.log is found but B.log is not.
            Assert.False(FileAttachmentList.Contains("B.log", list));
            // A folder that does not exist gives an empty list instead of throwing.
            Assert.Empty(FileAttachmentList.Create(new DirectoryInfo(_folder.PathOf("missing")), true));
        }
    }

    public class ZipHelperTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();

        public void Dispose()
        {
            _folder.Dispose();
        }

        private string WriteFile(string name, string text)
        {
            string path = _folder.PathOf(name);
            // Creates the parent folders so that a name such as logs/deep/b.txt can be written in
            // one call.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ZipsAFolderAndUnzipsIt()
        {
            WriteFile("logs/a.txt", "A");
            WriteFile("logs/deep/b.txt", "B");
            var zip = new FileInfo(_folder.PathOf("logs.zip"));
            // The entries are relative to the logs folder (a.txt and deep/b.txt), as the extracted
            // paths below show.
            ZipHelper.ZipDirectory(new DirectoryInfo(_folder.PathOf("logs")), zip);

            ZipHelper.UnzipAllFilesToDir(zip.FullName, _folder.PathOf("all"));
            Assert.Equal("B", File.ReadAllText(_folder.PathOf("all/deep/b.txt")));

            ZipHelper.UnzipAllFilesToDir(File.ReadAllBytes(zip.FullName), _folder.PathOf("bytes"));
            Assert.Equal("A", File.ReadAllText(_folder.PathOf("bytes/a.txt")));

            ZipHelper.ExtractSingleFileFromArchive(zip.FullName, "deep/b.txt", _folder.PathOf("one"));
            Assert.Equal(new[] { _folder.PathOf("one/deep/b.txt") }, Directory.GetFiles(_folder.PathOf("one"), "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void ZipsOneFileOrAList()
        {
            string a = WriteFile("a.txt", "A");
            string b = WriteFile("b.txt", "B");
            var single = new FileInfo(_folder.PathOf("single.zip"));
            var list = new FileInfo(_folder.PathOf("list.zip"));

            ZipHelper.ZipAFile(single, a);
            ZipHelper.ZipFileList(list, new List<string> { a, b });

            using (var zip = ZipFile.Read(single.FullName))
            {
                // The test expects the entry name to be the file's full path with any leading
                // slash removed.
                Assert.Equal(new[] { a.TrimStart('/') }, zip.EntryFileNames);
            }
            using (var zip = ZipFile.Read(list.FullName))
            {
                Assert.Equal(new[] { a.TrimStart('/'), b.TrimStart('/') }, zip.EntryFileNames.OrderBy(n => n));
            }
            // Assert.Throws checks the exact type, so zipping a missing file must throw Exception
            // itself, not a subclass.
            Assert.Throws<Exception>(() => ZipHelper.ZipAFile(single, _folder.PathOf("missing.txt")));
        }

        [Fact]
        public void CompressesAndExtractsBytes()
        {
            var data = Encoding.UTF8.GetBytes("register dump");
            byte[] zipped = ZipHelper.CompressData(data, "dump.txt");
            Assert.Equal(data, ZipHelper.ExtractSingleFileFromArchive(zipped, "dump.txt"));
            // Asking for an entry the archive lacks gives an empty array, not null and not an
            // exception.
            Assert.Empty(ZipHelper.ExtractSingleFileFromArchive(zipped, "other.txt"));
            // Empty input throws ArgumentException both when compressing and when unzipping bytes;
            // a missing archive path throws FileNotFoundException instead.
            Assert.Throws<ArgumentException>(() => ZipHelper.CompressData(new byte[0], "empty.txt"));
            Assert.Throws<ArgumentException>(() => ZipHelper.UnzipAllFilesToDir(new byte[0], _folder.PathOf("x")));
            Assert.Throws<FileNotFoundException>(() => ZipHelper.UnzipAllFilesToDir(_folder.PathOf("missing.zip"), _folder.PathOf("x")));
        }

        [Fact]
        public void AnEntryOutsideTheFolderIsRefused()
        {
            string path = _folder.PathOf("evil.zip");
            using (var zip = new ZipFile())
            {
                // Built directly with DotNetZip so that the archive holds an entry whose name
                // climbs out of the extraction folder.
                zip.AddEntry("../escaped.txt", Encoding.UTF8.GetBytes("X"));
                zip.Save(path);
            }

            // All three extraction paths must refuse the entry with IOException, and the last
            // check confirms that no file appeared beside out.
            Assert.Throws<IOException>(() => ZipHelper.UnzipAllFilesToDir(path, _folder.PathOf("out")));
            Assert.Throws<IOException>(() => ZipHelper.UnzipAllFilesToDir(File.ReadAllBytes(path), _folder.PathOf("out")));
            Assert.Throws<IOException>(() => ZipHelper.ExtractSingleFileFromArchive(path, "../escaped.txt", _folder.PathOf("out")));
            Assert.False(File.Exists(_folder.PathOf("escaped.txt")));
        }
    }

    public class XslUtilsTests : IDisposable
    {
        private readonly TempFolder _folder = new TempFolder();
        private readonly string _xsl;
        /// <summary>
        /// The stylesheet's label parameter defaults to none, so calls made without this list print
        /// none instead of Version.
        /// </summary>
        private readonly List<XslParam> _parameters = new List<XslParam> { new XslParam("label", "Version") };

        public XslUtilsTests()
        {
            _xsl = _folder.PathOf("version.xsl");
            File.WriteAllText(_xsl,
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:param name='label' select='\"none\"'/>" +
                "<xsl:template match='/'><p><xsl:value-of select='$label'/>: <xsl:value-of select='//VersionString'/></p></xsl:template>" +
                "</xsl:stylesheet>");
        }

        public void Dispose()
        {
            _folder.Dispose();
        }

        private static string Text(string result)
        {
            // Strips a leading byte order mark so that results compare as plain text whether or
            // not the output begins with one.
            return result.TrimStart('\uFEFF');
        }

        [Fact]
        public void TransformsEachSourceKindIntoAString()
        {
            var version = UVTVersion.Make("1.2.3.4");
            // The same version is fed in three ways: as the object, as XML text from
            // Serializeable.Serialize, and as a file written by its own Serialize.
            string xml = Serializeable.Serialize(version);
            string xmlPath = _folder.PathOf("version.xml");
            version.Serialize(xmlPath);

            Assert.Equal("<p>Version: 1.2.3.4</p>", Text(XslUtils.ApplyXslTransform(version, _xsl, _parameters)));
            Assert.Equal("<p>none: 1.2.3.4</p>", Text(XslUtils.ApplyXslTransform(xml, _xsl)));
            Assert.Equal("<p>Version: 1.2.3.4</p>", Text(XslUtils.ApplyXslTransform(new FileInfo(xmlPath), _xsl, _parameters)));
        }

        [Fact]
        public void TransformsEachSourceKindIntoAFile()
        {
            var version = UVTVersion.Make("5.6.7.8");
            string xmlPath = _folder.PathOf("version.xml");
            version.Serialize(xmlPath);

            // These overloads take the output path before the stylesheet path and return the file
            // they wrote.
            FileInfo fromObject = XslUtils.ApplyXslTransform(version, _folder.PathOf("object.html"), _xsl, _parameters);
            FileInfo fromText = XslUtils.ApplyXslTransform(Serializeable.Serialize(version), _folder.PathOf("text.html"), _xsl);
            FileInfo fromFile = XslUtils.ApplyXslTransform(new FileInfo(xmlPath), _folder.PathOf("file.html"), _xsl, _parameters);

            Assert.Equal("<p>Version: 5.6.7.8</p>", Text(File.ReadAllText(fromObject.FullName)));
            Assert.Equal("<p>none: 5.6.7.8</p>", Text(File.ReadAllText(fromText.FullName)));
            Assert.Equal("<p>Version: 5.6.7.8</p>", Text(File.ReadAllText(fromFile.FullName)));
        }

        [Fact]
        public void MissingInputsAreRefusedAndABadStylesheetGivesNoResult()
        {
            // Empty XML text or an empty stylesheet path throws XmlSerializeException, and the
            // message is checked for the second case; the file overload also refuses an empty
            // output path.
            Assert.Throws<XmlSerializeException>(() => XslUtils.ApplyXslTransform("", _xsl));
            Assert.Equal("ApplyXslTransform: null xml source doc or XSL path.",
                Assert.Throws<XmlSerializeException>(() => XslUtils.ApplyXslTransform("<a/>", "")).Message);
            Assert.Throws<XmlSerializeException>(() => XslUtils.ApplyXslTransform("<a/>", "", _xsl));

            // A stylesheet that does not exist does not throw: the string overload gives an empty
            // string and the file overload gives null.
            Assert.Equal("", XslUtils.ApplyXslTransform("<a/>", _folder.PathOf("missing.xsl")));
            Assert.Null(XslUtils.ApplyXslTransform("<a/>", _folder.PathOf("out.html"), _folder.PathOf("missing.xsl")));
        }
    }

    public class FileAttachmentManifestTests
    {
        [Fact]
        public void ReadsTheEntriesOfAConfigFile()
        {
            using (var folder = new TempFolder())
            {
                string path = folder.PathOf("tool.config");
                // A minimal config that declares the section type and two entries, the second with
                // no Brief.
                File.WriteAllText(path,
                    "<configuration><configSections>" +
                    "<section name='FileAttachmentManifest' type='Intel.PVT.Common.FileAttachmentManifest, Intel.PVT.Common'/>" +
                    "</configSections><FileAttachmentManifest><FileAttachments>" +
                    "<add FileName='system.log' Brief='System log'/><add FileName='dump.bin'/>" +
                    "</FileAttachments></FileAttachmentManifest></configuration>");

                // Opens this file instead of the test runner's own config.
                var config = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
                var manifest = ((FileAttachmentManifest)config.GetSection("FileAttachmentManifest")).AttachmentManifest;

                Assert.Equal(2, manifest.Count);
                Assert.Equal("system.log", manifest[0].FileName);
                Assert.Equal("System log", manifest[0].Brief);
                Assert.Equal("dump.bin", manifest[1].FileName);
                // An omitted Brief reads as an empty string, not null.
                Assert.Equal("", manifest[1].Brief);
            }
        }
    }
}
