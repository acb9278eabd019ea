/*
 * Flat lists of packages, cores and threads, plus a Reset call.
 */
using System.Collections.Generic;

namespace Intel.PVT.Common
{
    public interface IProcessorModel
    {
        List<ICpuPackage> GetCPUs();
        List<ICpuCore> GetCores();
        List<ICpuThread> GetThreads();
        void Reset();
    }
}
