namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF layouts an options object can be made for.
    /// </summary>
    public enum TiffExpectedFormat
    {
        Default,
        TiffCcittFax4,
        TiffNoCompressionBw,
        TiffNoCompressionRgb
    }
}
