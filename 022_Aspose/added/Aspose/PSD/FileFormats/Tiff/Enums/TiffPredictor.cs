namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF predictors (tag 317).
    /// </summary>
    public enum TiffPredictor
    {
        None = 1,
        Horizontal = 2
    }
}
