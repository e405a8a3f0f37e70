using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents page preview format.
    /// </summary>
    [ComVisible(false)]
    public enum PagePreviewFormat
    {
        /// <summary>
        /// The PNG.
        /// </summary>
        Png,

        /// <summary>
        /// The JPEG.
        /// </summary>
        Jpeg,

        /// <summary>
        /// The Bitmap.
        /// </summary>
        Bmp
    }
}
