using System;
using System.IO;

namespace Intel.PVT.Common.Tests
{
    /// <summary>
    /// A new empty folder under the system's temporary folder, deleted on Dispose.
    /// </summary>
    internal sealed class TempFolder : IDisposable
    {
        public readonly DirectoryInfo Directory;

        public TempFolder()
        {
            Directory = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        }

        public string PathOf(string name)
        {
            return Path.Combine(Directory.FullName, name);
        }

        public void Dispose()
        {
            Directory.Delete(true);
        }
    }
}
