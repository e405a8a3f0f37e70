namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The kinds of TIFF extra samples (tag 338) that hold alpha.
    /// </summary>
    public enum TiffAlphaStorage
    {
        Unspecified = 0,
        Associated = 1,
        Unassociated = 2
    }
}
