namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ compositing qualities.
    /// </summary>
    public enum EmfPlusCompositingQuality
    {
    }
}
