namespace Aspose.PSD.FileFormats.Jpeg
{
    /// <summary>
    /// The color spaces that JPEG data is stored in.
    /// </summary>
    public enum JpegCompressionColorMode
    {
        Grayscale,
        YCbCr,
        Cmyk,
        Ycck,
        Rgb
    }
}
