namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// CCITT group 3 option bits, as the TIFF format gives them.
    /// </summary>
    [System.Flags]
    public enum Group3Options
    {
        Encoding2D = 1,
        Uncompressed = 2,
        FillBits = 4
    }
}
