using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Image
{
    /// <summary>
    /// Allows to specify additional options when saving results to jpeg images.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ImageSaveOptions : SaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static ImageSaveOptions Default
        {
            // Each access returns a new instance, unlike the shared LoadOptions.Default.
            get { return new ImageSaveOptions(); }
        }
    }
}
