namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// How a clipping region is combined, as the EMF format gives it.
    /// </summary>
    public enum EmfRegionMode
    {
        RGN_AND = 1,
        RGN_OR = 2,
        RGN_XOR = 3,
        RGN_DIFF = 4,
        RGN_COPY = 5
    }
}
