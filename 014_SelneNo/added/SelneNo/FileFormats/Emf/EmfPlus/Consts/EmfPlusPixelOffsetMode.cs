namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ pixel offset modes.
    /// </summary>
    public enum EmfPlusPixelOffsetMode
    {
    }
}
