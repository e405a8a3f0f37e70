namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The midline of a font's PANOSE classification.
    /// </summary>
    public enum EmfMidLine : byte
    {
    }
}
