using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when saving results to gif images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class GifImageSaveOptions : ImageSaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static GifImageSaveOptions Default
        {
            // Each access returns a new instance, so no state is shared between callers.
            get { return new GifImageSaveOptions(); }
        }
    }
}
