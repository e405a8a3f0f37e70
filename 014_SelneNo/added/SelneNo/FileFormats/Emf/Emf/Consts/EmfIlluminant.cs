namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Illuminants of an EMF color adjustment.
    /// </summary>
    public enum EmfIlluminant
    {
    }
}
