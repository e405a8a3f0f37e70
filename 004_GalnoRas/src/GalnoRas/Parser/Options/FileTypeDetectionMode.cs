using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents available mode for <see cref="GalnoRas.Parser.Parser.DetectFileType(string, FileTypeDetectionMode)"/>
    /// </summary>
    [ComVisible(false)]
    public enum FileTypeDetectionMode
    {
        /// <summary>
        /// Default file type detection mode combine extension and content evaluation.
        /// </summary>
        Default = 0,

        /// <summary>
        /// File type detection based on the file extension.
        /// </summary>
        Extension = 1,

        /// <summary>
        /// File type detection based on the file content evaluation.
        /// </summary>
        Content = 2
    }
}
