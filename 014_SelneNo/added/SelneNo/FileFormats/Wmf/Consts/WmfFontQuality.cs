namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Output qualities of a WMF or EMF logical font.
    /// </summary>
    public enum WmfFontQuality
    {
    }
}
