/*
 * Single read-only Name property for anything that can be named.
 */
namespace Intel.PVT.Common.Interfaces
{
    public interface INameable
    {
        string Name { get;}
    }
}
