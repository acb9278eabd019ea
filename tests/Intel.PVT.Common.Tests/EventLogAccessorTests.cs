/*
 * Checks EventLogAccessor against a Mono event log kept as files in a temp folder. For each test,
 * the constructor points MONO_EVENTLOG_TYPE at that folder and registers the source, and Dispose
 * clears the variable and deletes the folder. The tests expect the shutdown time to be found at or
 * after the given time, and a DetectionException when no later event exists or the log is missing.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Intel.PVT.Common.Exceptions;
using Xunit;

namespace Intel.PVT.Common.Tests
{
    public class EventLogAccessorTests : IDisposable
    {
        private const string LogName = "PvtSystem";
        private const string Source = "PvtKernel";
        private readonly TempFolder _folder = new TempFolder();

        public EventLogAccessorTests()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + _folder.Directory.FullName);
            EventLog.CreateEventSource(Source, LogName);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            _folder.Dispose();
        }

        private static void Write(int eventId)
        {
            // Waits over a second before each write so that consecutive entries fall in different
            // seconds and the afterFirst boundary cleanly separates them.
            Thread.Sleep(1100);
            EventLog.WriteEntry(Source, "event " + eventId, EventLogEntryType.Information, eventId);
        }

        [Fact]
        public void FindsTheEarliestShutdownAfterAGivenTime()
        {
            DateTime beforeFirst = DateTime.Now;
            Write(13);
            DateTime afterFirst = DateTime.Now;
            Write(1);
            Write(109);

            var accessor = new EventLogAccessor(LogName);
            DateTime first = accessor.GetWindowsShutdownTime();
            // afterFirst lies between the first and second writes, so this lookup must skip the
            // first event.
            DateTime second = accessor.GetWindowsShutdownTime(afterFirst);

            Assert.InRange(first, beforeFirst, afterFirst);
            Assert.InRange(second, afterFirst, DateTime.Now);
            Assert.Throws<DetectionException>(() => accessor.GetWindowsShutdownTime(DateTime.Now));
        }

        [Fact]
        public void AMissingLogThrows()
        {
            Assert.Throws<DetectionException>(() => new EventLogAccessor("NoSuchLog").GetWindowsShutdownTime());
        }
    }
}
