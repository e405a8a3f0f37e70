using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Represents information about the file currently being saved.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class SaveContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveContext"/> class
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="sourceFileFormat">Format of the source file.</param>
        /// <param name="targetFileFormat">Target format of the file.</param>
        internal SaveContext(string sourceFileName, FileType sourceFileFormat, FileType targetFileFormat)
        {
            // Stored without checks. A null name or FileType.Unknown is accepted.
            SourceFileName = sourceFileName;
            SourceFormat = sourceFileFormat;
            TargetFormat = targetFileFormat;
        }

        /// <summary>
        /// Builds a context with no real source. Each call gets a fresh random name and Unknown for
        /// both formats.
        /// </summary>
        internal static SaveContext Create()
        {
            // The "N" format writes the GUID as 32 hex digits without hyphens or braces. Two
            // created contexts therefore almost surely never share a name.
            return new SaveContext(System.Guid.NewGuid().ToString("N"), FileType.Unknown, FileType.Unknown);
        }

        /// <summary>
        /// Gets name of the source (as it was specified by a user for converter) file being saved.
        /// </summary>
        public string SourceFileName { get; }

        /// <summary>
        /// Gets source format of the file being saved.
        /// </summary>
        public FileType SourceFormat { get; }

        /// <summary>
        /// Gets target format of the file being saved.
        /// </summary>
        public FileType TargetFormat { get; }
    }
}
