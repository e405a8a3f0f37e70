namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ line caps, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusLineCapType
    {
        LineCapTypeCustom = 0xFF
    }
}
