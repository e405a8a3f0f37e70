namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// TIFF field types, as the TIFF format numbers them.
    /// </summary>
    public enum TiffDataTypes
    {
        Long = 4,
        Long8 = 16,
        SLong8 = 17,
        IFD8 = 18
    }
}
