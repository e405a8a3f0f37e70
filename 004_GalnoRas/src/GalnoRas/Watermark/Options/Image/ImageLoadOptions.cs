using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when loading images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ImageLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static ImageLoadOptions Default
        {
            // This hides LoadOptions.Default. Which Default is used depends on the type named at
            // the call site.
            get { return new ImageLoadOptions(); }
        }
    }
}
