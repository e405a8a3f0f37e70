namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ text rendering hints.
    /// </summary>
    public enum EmfPlusTextRenderingHint
    {
    }
}
