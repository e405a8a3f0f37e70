namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents output image format.
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// BMP.
        /// </summary>
        Bmp = 0,

        /// <summary>
        /// The GIF.
        /// </summary>
        Gif = 1,

        /// <summary>
        /// The JPEG.
        /// </summary>
        Jpeg = 2,

        /// <summary>
        /// The PNG.
        /// </summary>
        Png = 3,

        /// <summary>
        /// The WebP.
        /// </summary>
        WebP = 4
    }
}
