/*
 * Core in the processor tree, owning its thread list and pointing to its parent package.
 */
using System.Collections.Generic;

namespace Intel.PVT.Common
{
    public interface ICpuCore : ILogicalProcessor
    {
        List<ICpuThread> Threads { get; }
        ICpuPackage Parent { get; }
    }
}
