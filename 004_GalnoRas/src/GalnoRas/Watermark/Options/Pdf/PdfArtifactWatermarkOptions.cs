using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Pdf
{
    /// <summary>
    /// Defines watermark options for Pdf documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PdfArtifactWatermarkOptions : PdfWatermarkOptions
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfArtifactWatermarkOptions"/> class.
        /// </summary>
        public PdfArtifactWatermarkOptions()
        {
            // -1 marks an unset page, as distinct from the first page (0).
            this.PageIndex = -1;
        }

        /// <summary>
        /// Gets or sets page index in the file. Array index, starts from 0.
        /// </summary>
        public int PageIndex { get; set; }
    }
}
