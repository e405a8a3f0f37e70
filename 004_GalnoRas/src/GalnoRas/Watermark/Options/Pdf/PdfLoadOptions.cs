using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Pdf
{
    /// <summary>
    /// Allows to specify additional options when loading Pdf document.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PdfLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static PdfLoadOptions Default
        {
            // Each access returns a new instance, unlike the shared LoadOptions.Default.
            get { return new PdfLoadOptions(); }
        }
    }
}
