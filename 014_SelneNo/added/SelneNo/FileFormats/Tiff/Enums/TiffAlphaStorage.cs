namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// What a TIFF extra sample holds, as the TIFF format numbers it.
    /// </summary>
    public enum TiffAlphaStorage
    {
        Unspecified = 0,
        Associated = 1,
        Unassociated = 2
    }
}
