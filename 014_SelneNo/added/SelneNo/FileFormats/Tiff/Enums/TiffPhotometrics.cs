namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// TIFF photometric interpretations, as the TIFF format numbers them.
    /// </summary>
    public enum TiffPhotometrics
    {
        MinIsWhite = 0,
        MinIsBlack = 1,
        Rgb = 2,
        Palette = 3,
        Mask = 4,
        Separated = 5,
        Ycbcr = 6,
        Cielab = 8
    }
}
