using GalnoRas.Conversion.FileTypes;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion
{
    /// <summary>
    /// Conversion context.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class ConvertContext
    {
        /// <summary>
        /// Stores the name and format as given, with no validation, so a null file name is
        /// accepted.
        /// </summary>
        internal ConvertContext(string sourceFileName, FileType sourceFormat)
        {
            SourceFileName = sourceFileName;
            SourceFormat = sourceFormat;
        }

        /// <summary>
        /// Source file name
        /// </summary>
        public string SourceFileName { get; }

        /// <summary>
        /// Source file format
        /// </summary>
        public FileType SourceFormat { get; }
    }
}
