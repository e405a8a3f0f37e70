namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The stroke variation of a font's PANOSE classification.
    /// </summary>
    public enum EmfStrokeVariation : byte
    {
    }
}
