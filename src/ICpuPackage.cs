/*
 * Package at the top of the processor tree, listing its cores.
 */
using System.Collections.Generic;

namespace Intel.PVT.Common
{
    public interface ICpuPackage : ILogicalProcessor
    {
        List<ICpuCore> Cores { get; }
    }
}
