namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// The arm style of a font's PANOSE classification.
    /// </summary>
    public enum EmfArmStyle : byte
    {
    }
}
