namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF standards a file follows.
    /// </summary>
    public enum TiffFileStandards
    {
        Baseline,
        Extended
    }
}
