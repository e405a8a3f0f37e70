namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// WMF escape functions, as the WMF format numbers them.
    /// </summary>
    public enum WmfMetafileEscapes
    {
        MetaEscapeEnhancedMetafile = 0x000F,
        PostscriptData = 0x0025
    }
}
