namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Page preview format.
    /// </summary>
    public enum PagePreviewFormat
    {
        /// <summary>
        /// The automatic mode. Decide output format by preview options.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// The PNG format.
        /// </summary>
        Png = 1,

        /// <summary>
        /// The JPEG format.
        /// </summary>
        Jpeg = 2,

        /// <summary>
        /// The BMP format.
        /// </summary>
        Bmp = 3
    }
}
