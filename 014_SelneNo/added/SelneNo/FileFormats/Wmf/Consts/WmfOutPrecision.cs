namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Output precisions of a WMF or EMF logical font.
    /// </summary>
    public enum WmfOutPrecision
    {
    }
}
