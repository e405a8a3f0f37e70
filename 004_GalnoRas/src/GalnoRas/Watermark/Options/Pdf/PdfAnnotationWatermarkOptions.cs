using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Pdf
{
    /// <summary>
    /// Defines watermark annotation.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PdfAnnotationWatermarkOptions : PdfWatermarkOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAnnotationWatermarkOptions"/> class.
        /// </summary>
        public PdfAnnotationWatermarkOptions()
        {
            // -1 is outside the 0-based range, so an unset page can be told apart from page 0.
            this.PageIndex = -1;
            // This matches the bool default and is kept only to be explicit.
            this.PrintOnly = false;
        }

        /// <summary>
        /// Gets or sets page index in the file. Array index, starts from 0.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether annotation should be print only.
        /// </summary>
        public bool PrintOnly { get; set; }
    }
}
