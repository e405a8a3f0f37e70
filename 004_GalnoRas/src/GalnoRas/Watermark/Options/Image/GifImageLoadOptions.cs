using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when loading gif images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class GifImageLoadOptions : MultiframeImageLoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static GifImageLoadOptions Default
        {
            // Each access returns a new GIF-specific instance, not the one from
            // MultiframeImageLoadOptions.Default.
            get { return new GifImageLoadOptions(); }
        }
    }
}
