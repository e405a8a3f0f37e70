namespace SelneNo.FileFormats.Jpeg
{
    /// <summary>
    /// The colour space JPEG samples are compressed in.
    /// </summary>
    public enum JpegCompressionColorMode
    {
        Grayscale,
        YCbCr,
        Cmyk,
        Ycck,
        Rgb,
        Auto
    }
}
