/*
 * Wraps DotNetZip (Ionic.Zip) to unpack archives from files or byte arrays, to build archives from
 * a directory, a file or a list of files, and to zip or unzip a single entry in memory. Every
 * extraction into a directory first passes the entry through EnsureEntryWithinDir and then
 * overwrites existing files without asking. The archive builders stamp a comment with the local
 * creation time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace Intel.PVT.Common
{
   public class ZipHelper
   {

       public static void UnzipAllFilesToDir(string sourcePath, string destPath)
       {
           // Checks for the archive up front, so a missing file gives a FileNotFoundException that
           // names the path.
           if (File.Exists(sourcePath) == false)
           {
               throw new FileNotFoundException(string.Format("The {0} file was not found", sourcePath));
           }
           using (var zip1 = ZipFile.Read(sourcePath))
           {
               foreach (ZipEntry e in zip1)
               {
                   // Entries are checked one at a time, so an entry that fails the check stops the
                   // loop after earlier entries have already been written.
                   EnsureEntryWithinDir(e, destPath);
                   e.Extract(destPath, ExtractExistingFileAction.OverwriteSilently);
               }
           }
       }

       public static void UnzipAllFilesToDir(byte[] data, string destPath)
       {
           using(var strm = new MemoryStream(data))
           {
               // An empty array throws ArgumentException; a null array fails earlier, in the
               // MemoryStream constructor.
               if (strm.Length == 0)
               {
                   throw new ArgumentException("File stream is null or zero length");
               }
               using (var zipper = ZipFile.Read(strm))
               {
                   foreach (var zipEntry in zipper)
                   {
                       EnsureEntryWithinDir(zipEntry, destPath);
                       zipEntry.Extract(destPath, ExtractExistingFileAction.OverwriteSilently); 
                   }
               }
           }

       }

       public static void ExtractSingleFileFromArchive(string archivePath, string nameOfFileToExtract, string destPath)
       {
           if (File.Exists(archivePath) == false)
           {
               throw new FileNotFoundException(string.Format("The {0} file was not found", archivePath));
           }
           using (var zip1 = ZipFile.Read(archivePath))
           {

               foreach (ZipEntry e in zip1)
               {
                   // Matches the entry's full name inside the archive exactly and
                   // case-sensitively; every matching entry is extracted, and no match extracts
                   // nothing without an error.
                   if (e.FileName == nameOfFileToExtract)
                   {
                       EnsureEntryWithinDir(e, destPath);
                       e.Extract(destPath, ExtractExistingFileAction.OverwriteSilently);
                   }
               }
           }
       }

       /// <summary>
       /// Throws IOException when an entry's name would resolve to a path outside destPath.
       /// </summary>
       private static void EnsureEntryWithinDir(ZipEntry entry, string destPath)
       {
           // A null or empty destPath is treated as the current directory.
           var baseDir = Path.GetFullPath(string.IsNullOrEmpty(destPath) ? "." : destPath);
           // The trailing separator makes the prefix test match whole directory names: with base
           // C:\out\, a target under C:\outside\ fails, whereas a plain C:\out prefix would accept
           // it.
           if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
           {
               baseDir += Path.DirectorySeparatorChar;
           }
           // GetFullPath collapses ".." segments, so an entry named "..\x.txt" under C:\out\
           // resolves to C:\x.txt and fails the check below; the comparison ignores case.
           var target = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
           if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
           {
               throw new IOException(string.Format("The zip entry {0} lies outside the directory {1}", entry.FileName, destPath));
           }
       }

       public static void ZipDirectory(DirectoryInfo targetDir, FileInfo destfullpath)
       {
           if (targetDir.Exists == false)
           {
               throw new DirectoryNotFoundException("Failed to zip the directory at: " + targetDir.FullName +
                                                    ". Directory does not exist");
           }
           using (var zip1 = new Ionic.Zip.ZipFile())
           {
               zip1.AddDirectory(targetDir.FullName);
               // "G" formats the local time with the current culture's short date and long time
               // patterns.
               zip1.Comment = "This debugging zip file was created at " + DateTime.Now.ToString("G");
               zip1.Save(destfullpath.FullName);
           }
       }

       public static void ZipAFile(FileInfo destfullpath, string file)
       {
           try
           {
               using (ZipFile zip1 = new ZipFile())
               {
                   zip1.AddFile(@file);
                   zip1.Comment = "This debugging zip file was created at " + DateTime.Now.ToString("G");
                   zip1.Save(destfullpath.FullName);
               }
           }
           catch (Exception ex)
           {

               // Callers see a plain Exception carrying only the message of the failure.
               throw new Exception(ex.Message);
           }
       }

       public static void ZipFileList(FileInfo destfullpath, List<string> fileList)
       {
           try
           {
               using (var zip1 = new ZipFile())
               {
                   zip1.AddFiles(fileList);
                   zip1.Comment = "This debugging zip file was created at " + DateTime.Now.ToString("G");
                   zip1.Save(destfullpath.FullName);
               }
           }
           catch (Exception ex)
           {
               throw new Exception(ex.Message);
           }
       }

       /// <summary>
       /// Builds an archive in memory holding one entry named fileName, and returns the archive
       /// bytes; empty input throws ArgumentException.
       /// </summary>
       public static byte[] CompressData(byte[] dataToCompress, string fileName)
       {
           using (var uncompressedStream1 = new MemoryStream(dataToCompress))
           {
               using (var compressedStream1 = new MemoryStream())
               {
                   if (uncompressedStream1.Length == 0)
                   {
                       throw new ArgumentException("File stream is null or zero length");
                   }
                   var zipper1 = new ZipFile();
                   zipper1.AddEntry(fileName, uncompressedStream1);
                   zipper1.Save(compressedStream1);
                   return compressedStream1.ToArray();
               }
           }
       }

       public static byte[] ExtractSingleFileFromArchive(byte[] dataToUncompress, string targetFileName)
       {
           using (var compressedStream1 = new MemoryStream(dataToUncompress))
           {
               using (var decompressedStream1 = new MemoryStream())
               {
                   if (compressedStream1.Length == 0)
                   {
                       throw new ArgumentException("File stream is null or zero length");
                   }
                   // Extracts only the first entry whose name matches exactly; if none matches,
                   // the returned array is empty.
                   foreach (var zipEntry in ZipFile.Read(compressedStream1))
                   {
                       if (zipEntry.FileName == targetFileName)
                       {
                           zipEntry.Extract(decompressedStream1);
                           break;
                       }
                   }
                   return decompressedStream1.ToArray();
               }
           }

       }

    }
}
