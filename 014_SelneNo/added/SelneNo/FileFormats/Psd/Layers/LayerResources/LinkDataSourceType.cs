namespace SelneNo.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Where a linked layer's data lives, named by the PSD linked-layer keys it is parsed from (embedded, external, alias).
    /// </summary>
    public enum LinkDataSourceType
    {
        None,
        liFD,
        liFE,
        liFA
    }
}
