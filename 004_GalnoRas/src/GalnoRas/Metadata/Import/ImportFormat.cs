namespace GalnoRas.Metadata.Import
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents an import format.
    /// </summary>
    [ComVisible(false)]
    public enum ImportFormat
    {
        /// <summary>
        /// JSON file.
        /// </summary>
        Json
    }
}
