// Stand-in for Enterprise Library Logging's Logger: each Write builds a LogEntry and hands it to
// System.Diagnostics.Trace, whose listeners (e.g. FormattedTraceListener) write it.
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private const string DefaultCategory = "General";

        public static void Write(object message)
        {
            Write(message, DefaultCategory, -1);
        }

        public static void Write(object message, string category, int priority)
        {
            var entry = new LogEntry
            {
                Message = message == null ? string.Empty : message.ToString(),
                Priority = priority
            };
            entry.Categories.Add(category);
            Trace.WriteLine(entry);
        }
    }
}
