namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF standard a file is written to.
    /// </summary>
    public enum TiffFileStandards
    {
        Baseline,
        Extended
    }
}
