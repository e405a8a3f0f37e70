namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// How an EMF+ brush pattern is tiled.
    /// </summary>
    public enum EmfPlusWrapMode
    {
    }
}
