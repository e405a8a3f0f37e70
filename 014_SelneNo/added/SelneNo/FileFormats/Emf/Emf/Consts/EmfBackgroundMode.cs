namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Background modes of an EMF device context, as the EMF format gives them.
    /// </summary>
    public enum EmfBackgroundMode
    {
        TRANSPARENT = 1,
        OPAQUE = 2
    }
}
