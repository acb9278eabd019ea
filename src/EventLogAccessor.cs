/*
 * Finds the earliest shutdown entry written after a given time in a named Windows event log.
 * FindEventLogByName picks that log out of all logs on the machine and disposes the others.
 * GetWindowsShutdownTime scans the log's entries for either of two instance ids and keeps the
 * earliest qualifying timestamp. It then disposes the log, and throws DetectionException when the
 * log or a matching entry cannot be found.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Common
{
    public class EventLogAccessor : IEventLogAccessor
    {
        /// <summary>
        /// Name of the event log to search, compared with EventLog.Log by exact, case-sensitive
        /// match.
        /// </summary>
        private readonly string _logName;

        public EventLogAccessor(string logName)
        {
            _logName = logName;
        }

        const uint WIN_EVENT_LOG_EVENT_ID_OS_SHUTDOWN = 13;
        const uint WIN_EVENT_LOG_EVENT_ID_KERNEL_POWER_SHUTDOWN = 109;

        /// <summary>
        /// Returns the log whose Log name equals name ordinally, or null when none does; the caller
        /// owns the result and must dispose it. Every other EventLog from GetEventLogs is disposed
        /// here. Throws only when the machine reports no logs at all.
        /// </summary>
        static EventLog FindEventLogByName(string name)
        {
            EventLog[] logs = EventLog.GetEventLogs();
            if(logs.Length == 0)
            {
                throw new DetectionException("Log error: "+ name +" not found, number of logs is "+ logs.Length);
            }
            EventLog found = logs.FirstOrDefault(l => string.Equals(l.Log, name));
            foreach (EventLog log in logs.Where(l => l != found))
            {
                log.Dispose();
            }
            return found;
        }

        public DateTime GetWindowsShutdownTime()
        {
            // Using MinValue as the lower bound means any entry with a later timestamp qualifies.
            return GetWindowsShutdownTime(DateTime.MinValue);
        }

        public DateTime GetWindowsShutdownTime(DateTime startingFrom)
        {
            EventLog systemLog = FindEventLogByName(_logName);
            if (systemLog == null)
            {
                throw new DetectionException("Unable to find event log by name: " + _logName);
            }

            DateTime oldestEventDateTime = DateTime.MaxValue;
            EventLogEntry eventLogEntry = null;

            foreach (EventLogEntry e in systemLog.Entries)
            {
                if(e.InstanceId == WIN_EVENT_LOG_EVENT_ID_OS_SHUTDOWN || e.InstanceId == WIN_EVENT_LOG_EVENT_ID_KERNEL_POWER_SHUTDOWN) 
                {
                    // Keeps the earliest entry strictly after startingFrom; because of <=, the
                    // later-enumerated entry wins a tie. For example, with startingFrom at noon
                    // and matches at 13:00 and 12:30, the 12:30 entry is kept.
                    if (DateTime.Compare(e.TimeGenerated, startingFrom) > 0 && DateTime.Compare(e.TimeGenerated, oldestEventDateTime) <= 0)
                    {
                        eventLogEntry = e;
                        oldestEventDateTime = e.TimeGenerated;
                    }
                }
            }
            // Disposed before the checks below, so the log is released on the not-found path as
            // well.
            systemLog.Dispose();

            if (eventLogEntry == null)
            {
                throw new DetectionException("EventLogAccessor unable to find a Shutdown event.");
            }

            DateTime? dateTime = eventLogEntry.TimeGenerated;
            if(dateTime == DateTime.MinValue)
            {
                throw new DetectionException("EventLogAccessor all shutdown event have invalid dates.");
            }

            return dateTime.GetValueOrDefault();
        }
    }

}
