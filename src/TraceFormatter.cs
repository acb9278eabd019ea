using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Reference the following LogEntry members:
    /// Message : The log text
    /// Categories : Typically the DLL name writing the log statement and the category name (0, 1)
    /// Title : Log type (i.e. Trace)
    /// TimeStamp :  Log time stamp 
    /// Severity :  Error, warning, critical, debug, verbose
    /// Priority :  If you'd like to establish some kind of priority
    /// </summary>
    [ConfigurationElementType(typeof(CustomFormatterData))]
    public class TraceFormatter : ILogFormatter
    {
        public TraceFormatter(NameValueCollection names)
        {
        }

        /// <summary>
        /// Finds the first calling frame whose type namespace contains "Intel", falling back to the
        /// immediate caller, and formats timestamp, severity, category, file and line into
        /// fixed-width columns.
        /// </summary>
        public string Format(LogEntry log)
        {
            // Skips this method's frame; true requests file and line information, which needs
            // symbol files, otherwise the line is 0 and the name is null.
            StackTrace callStack = new StackTrace(1, true);
            StackFrame frame = callStack.GetFrames()[0];

            // find the first call with a namespace containing Intel
            foreach (StackFrame checkFrame in callStack.GetFrames())
            {
                // If a ReflectedType has a null Namespace, this check throws.
                if (checkFrame.GetMethod().ReflectedType != null && checkFrame.GetMethod().ReflectedType.Namespace.Contains("Intel"))
                {
                    frame = checkFrame;
                    break;
                }
            }

            Dictionary<string, object> extendedProps = new Dictionary<string, object>();
            {
                int lineNumber = frame.GetFileLineNumber();
                string numberTrace = lineNumber.ToString();
                // A missing file name becomes an empty string.
                string currentFile = Path.GetFileName(frame.GetFileName()) ?? string.Empty;
                extendedProps.Add("Method", frame.GetMethod());
                // DeclaringType can be null for global methods, in which case this throws.
                extendedProps.Add("Class", frame.GetMethod().DeclaringType.Name);
                extendedProps.Add("Filename", currentFile);
                extendedProps.Add("LineNumber", numberTrace);
                log.ExtendedProperties = extendedProps;

                // Overwrites the entry's own timestamp with the local time of formatting.
                log.TimeStamp = DateTime.Now;
                // Columns are cut and left-padded to 8, 18, 25 and 4 characters; for example, line
                // 12345 shows as 1234. An entry with no categories throws on index 0.
                return log.TimeStamp.ToString("s") + ": [" +
                       log.Severity.ToString().Substring(0, Math.Min(log.Severity.ToString().Length, 8)).PadLeft(8) +
                       ", " +
                       log.CategoriesStrings[0].Substring(0, Math.Min(log.CategoriesStrings[0].Length, 18)).
                           PadLeft(18) + "] <" +
                       currentFile.Substring(0, Math.Min(currentFile.Length, 25)).PadLeft(25) + ", " +
                       numberTrace.Substring(0, Math.Min(numberTrace.Length, 4)).PadLeft(4) + "> - " + log.Message;
            }
        }
    }
}
