namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ pen alignments.
    /// </summary>
    public enum EmfPlusPenAlignment
    {
    }
}
