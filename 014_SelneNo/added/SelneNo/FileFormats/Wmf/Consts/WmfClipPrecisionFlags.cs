namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Clipping precisions of a WMF or EMF logical font.
    /// </summary>
    public enum WmfClipPrecisionFlags
    {
    }
}
