using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Represents information about the page currently being saved.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class SavePageContext
    {
        /// <summary>
        /// Built once when the type is first used. Every use of Empty shares the same random name
        /// for the life of the process, with page 0 and Unknown formats.
        /// </summary>
        internal static readonly SavePageContext Empty = new SavePageContext(System.Guid.NewGuid().ToString("N"), FileType.Unknown, 0, FileType.Unknown);

        /// <summary>
        /// Initializes a new instance of the <see cref="SavePageContext"/> class
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="sourceFormat">Source format of the file.</param>
        /// <param name="page">The page index.</param>
        /// <param name="targetFormat">Target to the page is being converted</param>
        internal SavePageContext(string sourceFileName, FileType sourceFormat, int page, FileType targetFormat)
        {
            // Stored without checks. A null name is accepted, and the page is not range-checked.
            SourceFileName = sourceFileName;
            SourceFormat = sourceFormat;
            // Any int is kept as given. Empty uses 0.
            Page = page;
            TargetFormat = targetFormat;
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
        /// Gets index of the page being saved.
        /// </summary>
        public int Page { get;}

        /// <summary>
        /// Gets target format of the file being saved.
        /// </summary>
        public FileType TargetFormat { get; }
    }
}
