namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The contrast of a font's PANOSE classification.
    /// </summary>
    public enum EmfContrast : byte
    {
    }
}
