using System.IO;
using GalnoRas.Conversion.FileTypes;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Completed conversion context.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class ConvertedContext
    {
        /// <summary>
        /// Keeps the caller's stream reference without copying, disposing or rewinding it, so the
        /// stream stays owned by whoever created it. Values are not validated.
        /// </summary>
        internal ConvertedContext(string sourceFileName, FileType sourceFormat, FileType convertedFormat, Stream convertedStream)
        {
            SourceFileName = sourceFileName;
            SourceFormat = sourceFormat;
            ConvertedFormat = convertedFormat;
            ConvertedStream = convertedStream;
        }

        /// <summary>
        /// Source file name
        /// </summary>
        public string SourceFileName { get; }

        /// <summary>
        /// Source file format
        /// </summary>
        public FileType SourceFormat { get; }

        /// <summary>
        /// Converted to format
        /// </summary>
        public FileType ConvertedFormat { get; }

        /// <summary>
        /// Gets converted stream.
        /// </summary>
        public Stream ConvertedStream { get; }
    }
}
