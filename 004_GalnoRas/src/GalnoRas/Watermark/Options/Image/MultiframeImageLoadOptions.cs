using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Options;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when loading multiframe images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class MultiframeImageLoadOptions : ImageLoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static new MultiframeImageLoadOptions Default
        {
            // "new" hides ImageLoadOptions.Default. A call through ImageLoadOptions still gets the
            // base instance.
            get { return new MultiframeImageLoadOptions(); }
        }
    }
}
