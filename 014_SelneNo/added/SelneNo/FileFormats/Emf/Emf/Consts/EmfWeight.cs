namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The weight of a font's PANOSE classification.
    /// </summary>
    public enum EmfWeight : byte
    {
    }
}
