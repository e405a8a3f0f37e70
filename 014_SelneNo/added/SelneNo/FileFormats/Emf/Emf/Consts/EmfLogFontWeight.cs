namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Font weights of an EMF logical font, as the EMF format gives them.
    /// </summary>
    public enum EmfLogFontWeight
    {
        FW_NORMAL = 400,
        FwNormal = 400,
        FW_BOLD = 700,
        FwBold = 700
    }
}
