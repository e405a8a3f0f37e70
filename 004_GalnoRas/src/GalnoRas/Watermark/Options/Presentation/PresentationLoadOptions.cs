using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Allows to specify additional options when loading presentation documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PresentationLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static PresentationLoadOptions Default
        {
            // Each access returns a new instance, unlike the shared LoadOptions.Default.
            get { return new PresentationLoadOptions(); }
        }
    }
}
