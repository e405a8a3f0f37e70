using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Completed conversion page context.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class ConvertedPageContext
    {
        /// <summary>
        /// The page number is stored unchecked, with no range validation against the source page
        /// count. The stream reference is kept as passed, neither copied nor disposed here, so its
        /// lifetime stays with the caller.
        /// </summary>
        internal ConvertedPageContext(string sourceFileName, FileType sourceFormat, int page, FileType convertedFormat, Stream convertedStream)
        {
            SourceFileName = sourceFileName;
            SourceFormat = sourceFormat;
            Page = page;
            ConvertedFormat = convertedFormat;
            ConvertedStream = convertedStream;
        }

        /// <summary>
        /// Source file name.
        /// </summary>
        public string SourceFileName { get; }

        /// <summary>
        /// Source file format.
        /// </summary>
        public FileType SourceFormat { get; }

        /// <summary>
        /// Page number
        /// </summary>
        public int Page { get; }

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
