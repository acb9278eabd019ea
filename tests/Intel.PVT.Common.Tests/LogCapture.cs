/*
 * Joins the global Trace.Listeners on construction and leaves it on Dispose. It keeps only
 * LogEntry objects passed to WriteLine(object) and drops plain text. Tests wrap it in using so
 * that capture stops even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Tests
{
    /// <summary>
    /// Collects the log entries that the library writes through Logger while it is in use.
    /// </summary>
    internal sealed class LogCapture : TraceListener
    {
        public readonly List<LogEntry> Entries = new List<LogEntry>();

        public LogCapture()
        {
            Trace.Listeners.Add(this);
        }

        public LogEntry Single(string category)
        {
            // Throws unless exactly one captured entry has the category, so a missing or repeated
            // log fails the test.
            return Entries.Single(e => e.Categories.Contains(category));
        }

        public override void WriteLine(object o)
        {
            var entry = o as LogEntry;
            if (entry != null)
            {
                Entries.Add(entry);
            }
        }

        public override void Write(string message)
        {
        }

        public override void WriteLine(string message)
        {
        }

        /// <summary>
        /// Removing itself here stops later tests' log entries from piling into this instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }
}
