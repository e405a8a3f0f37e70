using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when loading tiff images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class TiffImageLoadOptions : MultiframeImageLoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static TiffImageLoadOptions Default
        {
            // This hides the multiframe Default and returns a new TIFF instance on each access.
            get { return new TiffImageLoadOptions(); }
        }
    }
}
