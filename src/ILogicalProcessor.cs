/*
 * Shared by packages, cores and threads: an id, a group affinity, and affinity set/reset calls
 * reporting success.
 */
using System;

namespace Intel.PVT.Common
{
    public interface ILogicalProcessor
    {
        UInt32 Id { get; }
        GROUP_AFFINITY GroupAffinity { get; }
        bool SetAffinity();
        bool ResetAffinity();
    }
}
