namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ string alignments, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusStringAlignment
    {
        StringAlignmentNear = 0,
        StringAlignmentCenter = 1,
        StringAlignmentFar = 2
    }
}
