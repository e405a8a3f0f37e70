namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ line styles, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusLineStyle
    {
        LineStyleSolid = 0,
        LineStyleDash = 1,
        LineStyleDot = 2,
        LineStyleDashDot = 3,
        LineStyleDashDotDot = 4
    }
}
