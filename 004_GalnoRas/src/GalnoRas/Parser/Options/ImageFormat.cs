using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents image format.
    /// </summary>
    [ComVisible(false)]
    public enum ImageFormat
    {
        /// <summary>
        /// The bitmap.
        /// </summary>
        Bmp = 0,

        /// <summary>
        /// The GIF format.
        /// </summary>
        Gif = 1,

        /// <summary>
        /// The JPEG format.
        /// </summary>
        Jpeg = 2,

        /// <summary>
        /// The PNG format.
        /// </summary>
        Png = 3,

        /// <summary>
        /// The WEBP format.
        /// </summary>
        WebP = 4
    }
}
