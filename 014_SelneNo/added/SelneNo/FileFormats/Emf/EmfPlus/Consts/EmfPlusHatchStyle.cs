namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ hatch styles.
    /// </summary>
    public enum EmfPlusHatchStyle
    {
    }
}
