/*
 * Runs XSLT stylesheets over XML taken from a Serializeable object, a file or a string. The result
 * is returned either as a string or as a written file. File and string sources are read through
 * LoadXPathDocument, whose reader settings ignore DTDs and have no resolver. Each call compiles
 * the stylesheet at xslPath with document() enabled and a URL resolver. Missing arguments throw
 * XmlSerializeException, but failures while loading or transforming are logged through the
 * Enterprise Library Logger and end in an empty string or a null FileInfo instead of an exception.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Names one stylesheet parameter; Name and NamespaceUri together identify the xsl:param that
    /// receives Value.
    /// </summary>
    public class XslParam
    {
        public readonly string Name;
        public readonly object Value;
        /// <summary>
        /// The constructor always assigns this field, so the initializer never shows.
        /// </summary>
        public readonly string NamespaceUri = "";

        public XslParam(string name, object value, string namespaceUri = "")
        {
            Name = name;
            Value = value;
            NamespaceUri = namespaceUri;
        }
    }

    public class XslUtils
    {
        private const string THIS_MODULE = "XslUtils.cs";

        public static string ApplyXslTransform(
            Serializeable srcObj, string xslPath, List<XslParam> xslParams = null)
        {
            return ApplyXslTransformString(new XPathDocument(Serializeable.SerializeTo(srcObj)), xslPath, xslParams);
        }

        public static FileInfo ApplyXslTransform(
            Serializeable srcObj, string transformedFilePath, string xslPath, List<XslParam> xslParams = null)
        {
            // Hands the serialized form of srcObj to whichever file-writing overload matches its
            // type.
            return ApplyXslTransform(Serializeable.Serialize(srcObj), transformedFilePath, xslPath, xslParams);
        }

        public static string ApplyXslTransform(
    FileInfo xmlSrcFile, string xslPath, List<XslParam> xslParams = null)
        {
            return ApplyXslTransformString(LoadXPathDocument(xmlSrcFile.FullName), xslPath, xslParams);
        }

        public static string ApplyXslTransform(
            string xmlSrcStr, string xslPath, List<XslParam> xslParams = null)
        {
            // A null or empty string throws here, before any parsing is attempted.
            if (string.IsNullOrEmpty(xmlSrcStr))
            {
                throw new XmlSerializeException("Error: ApplyXslTransform given null xml source string.", THIS_MODULE);
            }
            // Encodes with Serializeable.DefaultEncoding, so the bytes the reader decodes match
            // the encoding used across this code.
            return ApplyXslTransformString(LoadXPathDocument(new MemoryStream(Serializeable.DefaultEncoding.GetBytes(xmlSrcStr))),
                xslPath, xslParams);
        }

        public static FileInfo ApplyXslTransform(
            FileInfo xmlSrcFile, string transformedFilePath, string xslPath, List<XslParam> xslParams = null)
        {
            return ApplyXslTransformFile(LoadXPathDocument(xmlSrcFile.FullName), transformedFilePath, xslPath, xslParams);
        }

        public static FileInfo ApplyXslTransform(
            string xmlSrcStr, string transformedFilePath, string xslPath, List<XslParam> xslParams = null)
        {
            return ApplyXslTransformFile(LoadXPathDocument(new MemoryStream(Serializeable.DefaultEncoding.GetBytes(xmlSrcStr))),
                transformedFilePath, xslPath, xslParams);
        }

        /// <summary>
        /// DTDs are skipped instead of processed, and with no XmlResolver no external entity or
        /// schema reference is fetched while reading the source.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
        }

        private static XPathDocument LoadXPathDocument(string path)
        {
            // XPathDocument reads the whole document in its constructor, so the reader can be
            // disposed before the document is returned.
            using (var reader = XmlReader.Create(path, CreateSafeReaderSettings()))
            {
                return new XPathDocument(reader);
            }
        }

        private static XPathDocument LoadXPathDocument(Stream stream)
        {
            using (var reader = XmlReader.Create(stream, CreateSafeReaderSettings()))
            {
                return new XPathDocument(reader);
            }
        }

        private static string ApplyXslTransformString(
            XPathDocument xmlDocSrc, string xslPath, List<XslParam> xslParams = null)
        {
            if (xmlDocSrc == null || string.IsNullOrEmpty(xslPath))
            {
                throw new XmlSerializeException("ApplyXslTransform: null xml source doc or XSL path.", THIS_MODULE);
            }

            // Stays empty if anything inside the try fails, which is what callers get back on
            // error.
            string ret = string.Empty;
            try
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                // EnableDocumentFunction lets the stylesheet call document(), and the
                // XmlUrlResolver resolves xslPath, xsl:include and xsl:import, and those
                // document() URIs.
                XsltSettings settings = new XsltSettings { EnableDocumentFunction = true };
                var xmlResolver = new XmlUrlResolver();
                xslt.Load(xslPath, settings, xmlResolver);

                using (var stream = new MemoryStream())
                {
                    using (var writer = new XmlTextWriter(stream, Serializeable.DefaultEncoding))
                    {
                        // A null list transforms without arguments; an empty list builds an empty
                        // argument list with the same effect.
                        if (xslParams == null)
                        {
                            xslt.Transform(xmlDocSrc, writer);
                        }
                        else
                        {
                            var parameterList = new XsltArgumentList();
                            foreach (XslParam xslParam in xslParams)
                            {
                                // XsltArgumentList rejects a second parameter with the same name
                                // and namespace; that exception is caught below, and the method
                                // returns an empty string.
                                parameterList.AddParam(xslParam.Name, xslParam.NamespaceUri, xslParam.Value);
                            }
                            xslt.Transform(xmlDocSrc, parameterList, writer);
                        }

                        // Decodes with the same DefaultEncoding the writer used to encode.
                        byte[] buff = stream.ToArray();
                        ret = Serializeable.DefaultEncoding.GetString(buff);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches every failure, including a missing stylesheet or XSLT errors, and logs
                // the message and the stack trace at Error priority without rethrowing.
                Logger.Write(string.Format("ApplyXslTransform error: {0}.  {1}",
                    e.GetType().Name, e.Message), THIS_MODULE, (int)EntLibLogPriority.Error);
                Logger.Write(e.StackTrace.ToString(PvtConstants.AppCulture)
                    + Environment.NewLine, THIS_MODULE, (int)EntLibLogPriority.Error);
            }
            return ret;
        }

        private static FileInfo ApplyXslTransformFile(
            XPathDocument xmlDocSrc, string dstFilePath, string xslPath, List<XslParam> xslParams = null)
        {
            // Unlike the string variant, this one logs the argument error before throwing it.
            if (xmlDocSrc == null || string.IsNullOrEmpty(xslPath) || string.IsNullOrEmpty(dstFilePath))
            {
                Logger.Write(
                  "ApplyXslTransform: null xml source doc, XSL path, or destination path.", THIS_MODULE, (int)EntLibLogPriority.Error);
                throw new XmlSerializeException(
                    "ApplyXslTransform: null xml source doc, XSL path, or destination path.", THIS_MODULE);
            }

            FileInfo dstFile = null;
            try
            {
                // Created inside the try, so an invalid destination path is logged and turns into
                // a null result rather than an exception.
                var tempDstFile = new FileInfo(dstFilePath);

                XslCompiledTransform xslt = new XslCompiledTransform();
                XsltSettings settings = new XsltSettings { EnableDocumentFunction = true };
                var xmlResolver = new XmlUrlResolver();
                xslt.Load(xslPath, settings, xmlResolver);

                // FileMode.Create truncates an existing file at that path or creates a new one.
                using (var stream = new FileStream(
                    tempDstFile.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (var writer = new XmlTextWriter(stream, Serializeable.DefaultEncoding))
                    {
                        if (xslParams == null)
                        {
                            xslt.Transform(xmlDocSrc, writer);
                        }
                        else
                        {
                            var parameterList = new XsltArgumentList();
                            foreach (XslParam xslParam in xslParams)
                            {
                                parameterList.AddParam(xslParam.Name, xslParam.NamespaceUri, xslParam.Value);
                            }
                            xslt.Transform(xmlDocSrc, parameterList, writer);
                        }
                    }
                }
                // Assigned only after the writer and stream have closed without error, so any
                // failure leaves the method returning null.
                dstFile = tempDstFile;
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("ApplyXslTransform error: {0}.  {1}",
                    e.GetType().Name, e.Message), THIS_MODULE, (int)EntLibLogPriority.Error);
                Logger.Write(e.StackTrace.ToString(PvtConstants.AppCulture)
                    + Environment.NewLine, THIS_MODULE, (int)EntLibLogPriority.Error);
            }
            return dstFile;
        }
    }
}
