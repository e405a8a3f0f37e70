namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The letterform of a font's PANOSE classification.
    /// </summary>
    public enum EmfLetterform : byte
    {
    }
}
