using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Represents version update result.
    /// </summary>
    [ComVisible(false)]
    public enum VersionUpdateResult
    {
        /// <summary>
        /// Indicates that the index has been updated to the latest version.
        /// </summary>
        Updated,

        /// <summary>
        /// Indicates that the index is already at the latest version so that it has not been updated.
        /// </summary>
        AlreadyUpToDate,

        /// <summary>
        /// Indicates that the index is not supported and cannot be updated to the latest version.
        /// </summary>
        Unsupported
    }
}
