// Stand-in for Enterprise Library Logging's trace listeners: writes each LogEntry that reaches
// System.Diagnostics.Trace through an ILogFormatter, one line each, to a TextWriter (Console.Out
// when none is given).
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public class FormattedTraceListener : TraceListener
    {
        private readonly TextWriter _writer;
        private readonly ILogFormatter _formatter;

        public FormattedTraceListener(ILogFormatter formatter)
            : this(formatter, null)
        {
        }

        public FormattedTraceListener(ILogFormatter formatter, TextWriter writer)
        {
            _formatter = formatter;
            _writer = writer;
        }

        private TextWriter Writer
        {
            get { return _writer ?? Console.Out; }
        }

        public override void WriteLine(object o)
        {
            var entry = o as LogEntry;
            if (entry == null)
            {
                base.WriteLine(o);
                return;
            }
            Writer.WriteLine(_formatter.Format(entry));
            Writer.Flush();
        }

        public override void Write(string message)
        {
            Writer.Write(message);
        }

        public override void WriteLine(string message)
        {
            Writer.WriteLine(message);
        }
    }
}
