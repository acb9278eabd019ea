/*
 * Holds one file as an XML-serializable record: name, label, timestamps, original size, and the
 * file bytes, optionally compressed into an archive through ZipHelper. The constructor reads a
 * file from disk; it catches any exception, logs it and leaves an empty byte container.
 * SaveAttachment and GetOriginalRawFileData undo compression by trying the archive path first and
 * falling back to the raw bytes when ZipHelper throws. Compressed and uncompressed attachments
 * therefore share one format. FileAttachmentList builds attachments for the files in a directory
 * and tests a collection for a file name.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Intel.PVT.Common.Exceptions;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Intel.PVT.Common
{
    public class FileAttachment : Serializeable, Interfaces.INameable
    {
        /// <summary>
        /// Wraps the byte payload so it serializes as a base64 element with an encoding attribute;
        /// the parameterless constructor starts with an empty array rather than null.
        /// </summary>
        public class FileBinaryContainer
        {
            public FileBinaryContainer()
            {
                RawData = new byte[0];
                FileEncoding = ENCODING;
            }
            private const string ENCODING = "base64Binary";

            [XmlAttribute(AttributeName = "FileEncoding")]
            public string FileEncoding { get; set; }

            [XmlElement(ElementName = "RawData", DataType = ENCODING)]
            public byte[] RawData { get; set; }
        }

        /// <summary>
        /// Keeps the exact text read from XML so it round-trips unchanged; an empty value means the
        /// DateTime is formatted instead.
        /// </summary>
        private string _dateCreatedString;
        private string _dateModifiedString;

        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "Label")]
        public string Label { get; set; }

        [XmlIgnore]
        public DateTime DateCreated { get; set; }

        [XmlIgnore]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Serialized form of DateCreated. The getter prefers the stored text and otherwise formats
        /// DateCreated with PvtConstants.DATE_FORMAT_STRING. The setter updates both fields and
        /// parses with DateTime.Parse under the current culture, so unparsable text throws
        /// FormatException during deserialization.
        /// </summary>
        [XmlAttribute(AttributeName = "DateCreated")]
        public string DateCreatedString
        {
            get
            {
                if (string.IsNullOrEmpty(_dateCreatedString))
                {
                    return DateCreated.ToString(PvtConstants.DATE_FORMAT_STRING);
                }
                else
                {
                    return _dateCreatedString;
                }
            }
            set
            {
                _dateCreatedString = value;
                DateCreated = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Same scheme as DateCreatedString, applied to DateModified.
        /// </summary>
        [XmlAttribute(AttributeName = "DateModified")]
        public string DateModifiedString
        {
            get
            {
                if (string.IsNullOrEmpty(_dateModifiedString))
                {
                    return DateModified.ToString(PvtConstants.DATE_FORMAT_STRING);
                }
                else
                {
                    return _dateModifiedString;
                }
            }
            set
            {
                _dateModifiedString = value;
                DateModified = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Length of the file on disk when it was attached, not of RawData, which may be
        /// compressed; 0 when the file did not exist.
        /// </summary>
        [XmlAttribute(AttributeName = "Size")]
        public long Size { get; set; }

        [XmlElement(ElementName = "FileBinary")]
        public FileBinaryContainer FileBinary { get; set; }

        


        /// <summary>
        /// Write the file data contained in this attachment to the disk.
        /// </summary>
        /// <param name="destDir"> The destination directory.</param>
        public void SaveAttachment(DirectoryInfo destDir)
        {
            // Appending the separator makes the prefix test below reject sibling folders. With
            // destRoot C:\out\, a name resolving to C:\outside\x fails, while C:\out\x passes.
            // GetFullPath collapses any .. segments in Name before the check.
            string destRoot = destDir.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                              + Path.DirectorySeparatorChar;
            string filePath = Path.GetFullPath(Path.Combine(destDir.FullName, Name));
            if (!filePath.StartsWith(destRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Attachment name resolves outside the destination directory: " + Name);
            }
            FileInfo fileInfo = new FileInfo(filePath);
            try
            {
                // Compressed attachments are archives and are expanded into destDir. Any
                // exception, such as RawData not being an archive, falls through to writing the
                // bytes as they are to filePath.
                ZipHelper.UnzipAllFilesToDir(FileBinary.RawData, destDir.FullName);
            }
            catch (Exception)
            {
                // Create truncates an existing file of the same name.
                var fileStream = fileInfo.Create();
                fileStream.Write(FileBinary.RawData, 0, FileBinary.RawData.Length);
                fileStream.Close();
            }
            
            // Timestamps are applied after the write, because writing would otherwise update
            // LastWriteTime.
            fileInfo.CreationTime = DateCreated;
            fileInfo.LastWriteTime = DateModified;
        }

        /// <summary>
        /// Returns the raw bytes of the original file. If the file is 
        /// compressed in the archive, it is decompressed first and then 
        /// returned.
        /// </summary>
        public byte[] GetOriginalRawFileData()
        {
            try
            {
                // Succeeds only if RawData is an archive containing an entry named Name; otherwise
                // the bytes are taken as uncompressed and returned unchanged.
                return ZipHelper.ExtractSingleFileFromArchive(FileBinary.RawData, Name);
            }
            catch (Exception)
            {
                return FileBinary.RawData;
            }
        }

        /// <summary>
        /// Creates a new file attachment object from a file.
        /// </summary>
        /// <param name="label">The label of this file attachment.</param>
        /// <param name="fileToAttach">The file to attach.</param>
        /// <param name="compressAttachment">True to compress the file data, false otherwise.</param>
        public FileAttachment(string label, FileInfo fileToAttach, bool compressAttachment)
        {
            try
            {
                // Name and Label are set before anything that can throw, so they survive the catch
                // below.
                Name = fileToAttach.Name;
                Label = label;
                if (fileToAttach.Exists)
                {
                    DateCreated = fileToAttach.CreationTime;
                    DateModified = fileToAttach.LastWriteTime;
                    Size = fileToAttach.Length;
                    var rawBytes = File.ReadAllBytes(fileToAttach.FullName);
                    if (compressAttachment)
                    {
                        // The archive entry is named after the file, which is the name
                        // GetOriginalRawFileData looks up.
                        FileBinary = new FileBinaryContainer { RawData = ZipHelper.CompressData(rawBytes, Name) };
                    }
                    else
                    {
                        FileBinary = new FileBinaryContainer { RawData = rawBytes};
                    }
                }
                else
                {
                    FileBinary = new FileBinaryContainer();
                }
            }
            catch (Exception e)
            {
                Logger.Write("Failed to create a FileAttachment object, Error msg = " + e.Message, "FileAttachment", (int)EntLibLogPriority.Error);
                // Reset here so FileBinary is never null or partly built after an error.
                FileBinary = new FileBinaryContainer();
            }
        }

        /// <summary>
        /// Used by XmlSerializer; it sets FileBinary so an attachment with no FileBinary element
        /// still has an empty container.
        /// </summary>
        public FileAttachment()
        {
            FileBinary = new FileBinaryContainer();
        }

    }

    public static class FileAttachmentList
    {
        /// <summary>
        /// Creates a list of file attachments from a list of files in a particular directory.
        /// </summary>
        /// <param name="directory"> The directory to get attachments from.</param>
        /// <returns> A list of file attachments containing each file in the directory.</returns>
        public static List<FileAttachment> Create(DirectoryInfo directory, bool compressFiles)
        {
            try
            {
                var fileAttachments = new List<FileAttachment>();

                // A missing directory yields an empty list. Subdirectories are skipped because
                // only GetFiles is used, and each attachment's label is its file name.
                if (directory.Exists)
                {
                    //We do not allow directories to be added in this way.
                    fileAttachments.AddRange(directory.GetFiles().Select(fileInfo => new FileAttachment(fileInfo.Name, fileInfo, compressFiles)));
                }

                return fileAttachments;
            }
            catch (Exception ex)
            {
                // Any failure, including a null directory, is logged and turned into an empty
                // list, so callers never receive null.
                Logger.Write(
                    string.Format("FileAttachmentFactory create error, dir = {0}, ex = {1}",
                                    directory == null ? "(null)" : directory.FullName,
                                    ex.Message),
                                    "FileAttachmentFactory", (int)EntLibLogPriority.Error);
                return new List<FileAttachment>();
            }
        }

        /// <summary>
        /// Matches on the file-name part of each Name using ordinal, case-sensitive comparison. An
        /// attachment named logs\a.txt matches fileName a.txt, but not A.TXT. Stops at the first
        /// match, and an empty list gives false.
        /// </summary>
        public static bool Contains(string fileName, IEnumerable<Interfaces.INameable> attList)
        {
            return
                attList.Select(fileAttachment => new FileInfo(fileAttachment.Name))
                       .Any(f => String.Equals(fileName, f.Name));
        }
    }
}
