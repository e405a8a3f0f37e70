namespace Aspose.PSD
{
    /// <summary>
    /// The color layouts of decoded pixels.
    /// </summary>
    public enum PixelFormat
    {
        Grayscale,
        Rgb,
        Bgr,
        Indexed,
        Cmyk,
        Ycck,
        YCbCr,
        CieLab
    }
}
