namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The proportion of a font's PANOSE classification.
    /// </summary>
    public enum EmfProportion : byte
    {
    }
}
