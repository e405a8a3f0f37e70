namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The serif style of a font's PANOSE classification.
    /// </summary>
    public enum EmfSerifStyle : byte
    {
    }
}
