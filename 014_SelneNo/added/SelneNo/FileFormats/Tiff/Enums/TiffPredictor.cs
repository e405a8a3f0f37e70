namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// TIFF predictors, as the TIFF format numbers them.
    /// </summary>
    public enum TiffPredictor
    {
        None = 1,
        Horizontal = 2
    }
}
