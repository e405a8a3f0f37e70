namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF CCITT group 3 options (tag 292).
    /// </summary>
    [System.Flags]
    public enum Group3Options
    {
        Encoding2D = 1,
        Uncompressed = 2,
        FillBits = 4
    }
}
