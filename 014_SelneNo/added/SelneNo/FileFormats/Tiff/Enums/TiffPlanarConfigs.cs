namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// How TIFF samples are stored, as the TIFF format numbers it.
    /// </summary>
    public enum TiffPlanarConfigs
    {
        Contiguous = 1,
        Separate = 2
    }
}
