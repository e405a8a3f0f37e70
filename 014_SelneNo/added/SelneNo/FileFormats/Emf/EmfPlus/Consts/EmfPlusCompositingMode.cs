namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ compositing modes.
    /// </summary>
    public enum EmfPlusCompositingMode
    {
    }
}
