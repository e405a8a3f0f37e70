namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// WMF brush styles, as the WMF format numbers them.
    /// </summary>
    public enum WmfBrushStyle
    {
        Solid = 0,
        Null = 1,
        Hatched = 2,
        Pattern = 3,
        Indexed = 4,
        Dibpattern = 5,
        Dibpatternpt = 6,
        Pattern8X8 = 7,
        Dibpattern8X8 = 8,
        Monopattern = 9
    }
}
