namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Whether a color profile is embedded in an EMF color-match record, as the EMF format gives it.
    /// </summary>
    public enum EmfColorMatchToTarget
    {
        COLORMATCHTOTARGET_EMBEDDED = 1
    }
}
