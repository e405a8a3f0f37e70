namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ smoothing modes.
    /// </summary>
    public enum EmfPlusSmoothingMode
    {
    }
}
