namespace Intel.PVT.Common
{
    /// <summary>
    /// Anything that exposes a display name.
    /// </summary>
    public interface INameable
    {
        string Name { get;}
    }
}
