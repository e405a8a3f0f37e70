namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The family type of a font's PANOSE classification.
    /// </summary>
    public enum EmfFamilyType : byte
    {
    }
}
