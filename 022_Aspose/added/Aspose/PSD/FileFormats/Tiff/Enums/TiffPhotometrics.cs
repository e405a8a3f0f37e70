namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF photometric interpretations (tag 262).
    /// </summary>
    public enum TiffPhotometrics
    {
        MinIsWhite = 0,
        MinIsBlack = 1,
        Rgb = 2,
        Palette = 3,
        Separated = 5,
        Ycbcr = 6,
        Cielab = 8
    }
}
