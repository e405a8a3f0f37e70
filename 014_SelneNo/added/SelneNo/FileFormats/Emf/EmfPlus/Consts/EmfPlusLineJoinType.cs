namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ line joins.
    /// </summary>
    public enum EmfPlusLineJoinType
    {
    }
}
