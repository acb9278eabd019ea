/*
 * Thread at the leaf of the processor tree, linked to its parent core.
 */
namespace Intel.PVT.Common
{
    public interface ICpuThread : ILogicalProcessor
    {
        ICpuCore Parent { get; }
    }
}
