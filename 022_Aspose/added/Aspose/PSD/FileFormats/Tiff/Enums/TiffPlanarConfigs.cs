namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF planar configurations (tag 284).
    /// </summary>
    public enum TiffPlanarConfigs
    {
        Contiguous = 1,
        Separate = 2
    }
}
