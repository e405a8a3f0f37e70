namespace SelneNo.FileFormats.Png
{
    /// <summary>
    /// The colour type of a PNG image; the numbers are those of the header chunk byte it is read from.
    /// </summary>
    public enum PngColorType
    {
        Grayscale = 0,
        Truecolor = 2,
        IndexedColor = 3,
        GrayscaleWithAlpha = 4,
        TruecolorWithAlpha = 6
    }
}
