using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Linq;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Common
{
    /// <summary>
    /// This class serializes instances of derived classes into XML files or into a string that can be deserialized.
    /// </summary>
    public abstract class Serializeable
    {
        // Compile time exception information
        const string THIS_MODULE = "Serializeable";

        // The XML serializer ignores settings here, but central helpers using XmlReader can use them
        protected XmlReaderSettings ReaderSettings;
        /// <summary>
        /// Encoding.UTF8 writes a byte order mark, which Serialize strips afterwards.
        /// </summary>
        public static Encoding DefaultEncoding
        {
            get
            {
                return PvtDefaultEncoding;
            }
        }
        // This is to avoid BOM issues
        public static UTF8Encoding GetDefaultEncoding()
        {
            return new UTF8Encoding();
        }
        // This is the DOC assumed run-time schema reader
        protected XmlReader SchemaReader;

        private static readonly Encoding PvtDefaultEncoding = Encoding.UTF8;

        public void Serialize(out string buffer)
        {
            buffer = Serialize(this);
        }

        /// <summary>
        /// Writes the serialized XML to a file in an existing directory, replacing any file already
        /// at that path once the object has serialized.
        /// </summary>
        public void Serialize(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ConformanceEngineException("Attempt to store serialized object in non-existent directory");

            FileInfo outputPath;
            string serializedData;

            // check output file (directory and full path are applicable)
            try
            {
                outputPath = new FileInfo(path);
            }

            catch (ArgumentException e)
            {
                throw new XmlSerializeException(
                       e.GetType().Name + " error: " + e.Message, THIS_MODULE);
            }

            // Check directory
            DirectoryInfo outputDirectory = outputPath.Directory;
            if (outputDirectory == null)
                throw new ConformanceEngineException("Attempt to store serialized object in invalid directory path: " + path);
            // Clear out file if it is already there
            if (!outputDirectory.Exists)
                throw new ConformanceEngineException(
                    string.Format("Attempt to store serialized object in non-existent directory."));

            // Serialize
            serializedData = Serialize(this); // returns empty for bad serializations

            // write it to the file without BOM
            XmlDocument doc = new XmlDocument();
            // A failed serialization returns an empty string, so LoadXml throws an XmlException
            // here and the old file stays.
            doc.LoadXml(serializedData);
            if (outputPath.Exists)
                outputPath.Delete();
            // Re-saving through XmlDocument normalizes the output; the comment above says the file
            // is meant to be written without a BOM.
            doc.Save(outputPath.FullName);
        }

        /// <summary>
        /// Return the given instance as a string containing the serialized representation of it's current state.
        /// </summary>
        /// <param name="self">The subject for serialization, ignoring any private variables</param>
        /// <returns>The serialized string or and empty string.</returns>
        public static string Serialize(Serializeable self)
        {
            if (self == null)
                throw new XmlSerializeException(
                    "Error attempt to serialize null object.", THIS_MODULE);

            string serializedString = String.Empty;

            try
            {
                XmlSerializer xsl = new XmlSerializer(self.GetType());
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    // let user see what is being streamed
                    Indent = true,
                    IndentChars = "    ",
                    Encoding = DefaultEncoding,
                    NewLineHandling = NewLineHandling.Replace,
                    CheckCharacters = false,
                };
                using (MemoryStream stream = new MemoryStream())
                {
                    XmlWriter writer = XmlWriter.Create(stream, settings);

                    xsl.Serialize(writer, self);
                    // Decodes the bytes before the writer is closed, so the text may be incomplete
                    // unless the writer has already flushed.
                    string text = GetDefaultEncoding().GetString(stream.ToArray());
                    // the text starts with a BOM, remove it
                    writer.Close();
                    // Drops the first character on the assumption that it is the BOM written by
                    // the UTF-8 setting; if no BOM were written, this would cut a real character.
                    serializedString = text.Substring(1);
                }
            }
            catch (Exception e)
            {
                Logger.Write("Exception: " + e.GetType().Name + ", " + e.Message +
                             "; Innermost Exception = " + GetInnerMostExeptionMessage(e),
                    "Serializeable.cs", (int)EntLibLogPriority.Trace);
            }

            return serializedString;
        }

        /// <summary>
        /// Serializes this object instance into a newly allocated memory stream
        /// </summary>
        /// <param name="self">The subject of serialization</param>
        /// <returns>The MemoryStream containing the serialized Element</returns>
        /// <remarks>The responsibility to free the memory is upon the caller</remarks>
        public static MemoryStream SerializeTo(Serializeable self)
        {
            MemoryStream serializedStream = new MemoryStream();
            try
            {
                // A null argument throws here and is caught and logged, unlike Serialize.
                XmlSerializer xsl = new XmlSerializer(self.GetType());
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    // let user see what is being streamed
                    Indent = true,
                    IndentChars = "    ",
                    Encoding = DefaultEncoding,
                    NewLineHandling = NewLineHandling.Replace,
                    CheckCharacters = false,
                };
                using (XmlWriter writer = XmlWriter.Create(serializedStream, settings))
                {
                    xsl.Serialize(writer, self);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                Logger.Write("SerializeTo ERROR: " + e.GetType().Name + ", " + e.Message +
                             "; Innermost Exception = " + GetInnerMostExeptionMessage(e),
                    "Serializeable.cs", (int)EntLibLogPriority.Error);
            }
            serializedStream.Position = 0;
            return serializedStream;
        }

        /// <summary>
        /// Returns the message of the deepest exception in the chain; both branches give the
        /// innermost one.
        /// </summary>
        private static string GetInnerMostExeptionMessage(Exception ex)
        {
            if (ex.InnerException == null)
                return ex.Message;

            Exception previousEx = ex;
            Exception currentEx = ex.InnerException;
            while (currentEx.InnerException != null)
            {
                previousEx = currentEx;
                currentEx = currentEx.InnerException;
            }
            return previousEx.InnerException.Message;
        }

        /// <summary>
        /// Decides between XML text and a path by trying a full parse. The XmlResolver set to null
        /// stops external resources from being fetched during the check.
        /// </summary>
        private static bool IsXml(string src)
        {
            if (String.IsNullOrEmpty(src)) return false;
            try
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(src);
                return true;
            }
            catch (XmlException e)
            {
                Logger.Write("IsXml given invalid XML string, error: " + e.Message, THIS_MODULE,
                    (int)EntLibLogPriority.Info);
                return false;
            }
        }

        /// <summary>
        /// Populate values of this instance with those from the given configuration file or string.
        /// Works off of the same schemas as the Serialize() functionality.
        /// </summary>
        /// <param name="src">PATH or XML text desired.</param>
        public void Deserialize(string src)
        {
            if (String.IsNullOrEmpty(src))
                throw new XmlSerializeException(
                    "Serializeable.Deserialize: empty or null input string.", THIS_MODULE);

            // Text that is malformed XML is treated as a path, so the error reports a file problem
            // rather than the XML problem.
            if (IsXml(src))
                DeserializeFromString(src);
            else
                DeserializeFromPath(src);
        }

        public void DeserializeFromString(string src)
        {
            using (StringReader stringReader = new StringReader(src))
            using (XmlReader xmlReader = XmlReader.Create(stringReader))
                Deserialize(xmlReader);
        }

        public void DeserializeFromPath(string fromPath)
        {
            if (string.IsNullOrEmpty(fromPath))
                throw new XmlSerializeException("No path supplied", THIS_MODULE);

            try
            {
                using (StreamReader sreader = new StreamReader(fromPath))
                using (XmlReader xreader = XmlReader.Create(sreader))
                    Deserialize(xreader);
            }
            catch (Exception e)
            {
                throw new XmlSerializeException("Invalid Deserialization " +
                        e.GetType().Name + " error, " + e.Message, THIS_MODULE);
            }
        }

        /// <summary>
        /// Deserializes a fresh instance, then copies its public fields and writable properties
        /// onto this object, so the instance reference stays the same.
        /// </summary>
        public void Deserialize(XmlReader fromReader)
        {
            if (fromReader == null)
                throw new XmlSerializeException("Config file path not supplied.", THIS_MODULE);

            try
            {
                Type type = GetType();
                // ReaderSettings is null unless SetSchema ran, in which case no schema validation
                // happens.
                XmlReader reader = XmlReader.Create(fromReader, ReaderSettings);
                XmlSerializer serializer = new XmlSerializer(type);

                // load from XML config file to intermediate object
                object intObj = serializer.Deserialize(reader);

                // first do all public fields, setting matching field in "this" (our original instance)
                FieldInfo[] fi = type.GetFields();
                // Copies every public field, overwriting the existing values even when the XML
                // lacked that element (the default from construction is used).
                foreach (FieldInfo field in fi)
                    field.SetValue(this, field.GetValue(intObj));

                // do any Properties of known type, as well
                PropertyInfo[] pi = type.GetProperties();
                // Properties without a setter are skipped. Indexed properties would throw here,
                // because no index is passed.
                foreach (PropertyInfo prop in pi)
                    if (prop.CanWrite)
                        prop.SetValue(this, prop.GetValue(intObj, null), null);

                // Skipped when an exception occurs, so the wrapping reader is then left unclosed.
                reader.Close();
            }
            catch (Exception e)
            {
                Logger.Write("Deserialization exception: " + e.Message, THIS_MODULE, (int)EntLibLogPriority.Error);
                // Every failure, including schema validation errors, becomes this single wrapped
                // exception.
                throw new ConformanceEngineException("XML and object mismatch.", e);
            }
        }

        /// <summary>
        /// This method utilizes the namespace of the current derived class to attach a schema
        /// </summary>
        /// <param name="filename">The filename of the schema to attach</param>
        protected void SetSchema(string filename)
        {
            // The schema must be embedded as a resource named Namespace.XmlSchemas.filename of the
            // derived type.
            Type myType = GetType();

            // get current assembly
            Assembly myAssembly = Assembly.GetAssembly(GetType());
            string resource = myType.Namespace + ".XmlSchemas." + filename;


            // load resource into a read-only stream
            Stream stream = myAssembly.GetManifestResourceStream(resource);
            if (stream == null)
                throw new FileNotFoundException("Schema file not found in assembly", resource);

            XmlSchema schema;
            using (stream)
                schema = XmlSchema.Read(stream, null);

            if (ReaderSettings == null)
                ReaderSettings = new XmlReaderSettings();

            ReaderSettings.ValidationType = ValidationType.Schema;

            // disallow doctype attributes in source ... avoids downloading from the internet in
            // order to validate the XML
            ReaderSettings.DtdProcessing = DtdProcessing.Prohibit;

            // only schema to be used for validation
            ReaderSettings.Schemas.Add(schema);
        }
    }
}
