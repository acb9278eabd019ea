/*
 * Relationship codes marshaled as 32-bit values: 0 to 4 in order, then RelationAll = 0xffff.
 */
namespace Intel.PVT.Common
{
    public enum LOGICAL_PROCESSOR_RELATIONSHIP : uint
    {
        RelationProcessorCore,
        RelationNumaNode,
        RelationCache,
        RelationProcessorPackage,
        RelationGroup,
        RelationAll = 0xffff
    }
}
