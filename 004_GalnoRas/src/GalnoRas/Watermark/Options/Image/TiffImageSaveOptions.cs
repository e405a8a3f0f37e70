using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when saving results to tiff images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class TiffImageSaveOptions : ImageSaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static TiffImageSaveOptions Default
        {
            // Each access returns a new instance, so no state is shared between callers.
            get { return new TiffImageSaveOptions(); }
        }
    }
}
