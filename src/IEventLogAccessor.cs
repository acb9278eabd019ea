/*
 * Returns a Windows shutdown time, with an overload taking a starting time.
 */
using System;

namespace Intel.PVT.Common
{
    public interface IEventLogAccessor
    {
        DateTime GetWindowsShutdownTime();
        DateTime GetWindowsShutdownTime(DateTime startingFrom);
    }
}
