using System;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Indicates the audience for whom a test is visible.
    /// </summary>
    [Flags]
    public enum Audience
    {
        /// <summary>
        /// Internal use only.
        /// </summary>
        Internal = 0x0001,

        /// <summary>
        /// External release.
        /// </summary>
        External = 0x0002,

        /// <summary>
        /// All audiences.
        /// </summary>
        All = 0xffff
    }
}
