/*
 * Cache kinds as 32-bit values 0 to 3: unified, instruction, data, trace.
 */
namespace Intel.PVT.Common
{
    public enum PROCESSOR_CACHE_TYPE : uint
    {
        CacheUnified,
        CacheInstruction,
        CacheData,
        CacheTrace
    }
}
