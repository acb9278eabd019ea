/*
 * Priorities passed to Logger.Write, numbered from Critical = 0 through Trace = 4.
 */
namespace Intel.PVT.Common
{
    public enum EntLibLogPriority
    {
        Critical = 0,
        Error,
        Warning,
        Info,
        Trace,
    }
}
