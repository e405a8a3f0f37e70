namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Hatch patterns of an EMF brush, as the EMF format gives them.
    /// </summary>
    public enum EmfHatchStyle
    {
        HS_HORIZONTAL = 0,
        HS_VERTICAL = 1,
        HS_FDIAGONAL = 2,
        HS_BDIAGONAL = 3,
        HS_CROSS = 4,
        HS_DIAGCROSS = 5,
        HS_SOLIDCLR = 6,
        HS_DITHEREDCLR = 7,
        HS_SOLIDTEXTCLR = 8,
        HS_DITHEREDTEXTCLR = 9,
        HS_SOLIDBKCLR = 10,
        HS_DITHEREDBKCLR = 11
    }
}
