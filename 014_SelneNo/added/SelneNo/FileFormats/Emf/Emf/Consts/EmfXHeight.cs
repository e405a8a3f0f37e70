namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The x-height of a font's PANOSE classification.
    /// </summary>
    public enum EmfXHeight : byte
    {
    }
}
