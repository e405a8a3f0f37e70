namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Types of EMF region data, as the EMF format numbers them.
    /// </summary>
    public enum RegionDataTypes
    {
        RdhRects = 1
    }
}
