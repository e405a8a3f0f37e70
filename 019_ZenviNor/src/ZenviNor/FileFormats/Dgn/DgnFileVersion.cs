using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// The versions of Dgn file specification.
    /// </summary>
    [ComVisible(false)]
    public enum DgnFileVersion
    {
        /// <summary>
        /// The V7
        /// </summary>
        V7 = 0x00,
        /// <summary>
        /// The V8
        /// </summary>
        V8 = 0x01
    }
}
