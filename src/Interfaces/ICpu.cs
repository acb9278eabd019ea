/*
 * Read-only CPU facts: thread count, a CPUID value, and two Skylake variant flags.
 */
namespace Intel.PVT.Common.Interfaces
{
    public interface ICpu
    {
        ulong NumberOfThreads { get; }
        ulong CpuidTMF { get; }
        bool IsSkylake_Y_U_ES01 { get; }
        bool IsSkylake_H_S_ES01 { get; }
    }
}
