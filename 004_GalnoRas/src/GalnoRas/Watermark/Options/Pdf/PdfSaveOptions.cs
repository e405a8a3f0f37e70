using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Pdf
{
    /// <summary>
    /// Allows to specify additional options when saving results to pdf documents
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PdfSaveOptions : SaveOptions
    {
        /// <summary>
        /// Returns default save options
        /// </summary>
        public static PdfSaveOptions Default
        {
            // Each access returns a new instance, so no state is shared between callers.
            get { return new PdfSaveOptions(); }
        }
    }
}
