using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Allows to specify additional options when saving results to presentation documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PresentationSaveOptions : SaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static PresentationSaveOptions Default
        {
            // Each access returns a new instance, so callers may change it freely.
            get { return new PresentationSaveOptions(); }
        }
    }
}
