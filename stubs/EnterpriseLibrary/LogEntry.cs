// Stand-in for Enterprise Library Logging's LogEntry: the members Intel.PVT.Common reads and sets.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public LogEntry()
        {
            Categories = new List<string>();
            ExtendedProperties = new Dictionary<string, object>();
            Severity = TraceEventType.Information;
            TimeStamp = DateTime.UtcNow;
        }

        public string Message { get; set; }

        public ICollection<string> Categories { get; set; }

        public string[] CategoriesStrings
        {
            get { return Categories.ToArray(); }
        }

        public int Priority { get; set; }

        public TraceEventType Severity { get; set; }

        public DateTime TimeStamp { get; set; }

        public IDictionary<string, object> ExtendedProperties { get; set; }

        public override string ToString()
        {
            // Returns only Message; Enterprise Library's LogEntry.ToString formats all of the
            // entry's fields through a text formatter.
            return Message;
        }
    }
}
