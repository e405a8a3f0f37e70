namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Families of a WMF or EMF logical font (the high bits of its pitch-and-family byte), as the WMF format numbers them.
    /// </summary>
    public enum WmfFamilyFont
    {
        FfDontcare = 0,
        Dontcare = 0
    }
}
