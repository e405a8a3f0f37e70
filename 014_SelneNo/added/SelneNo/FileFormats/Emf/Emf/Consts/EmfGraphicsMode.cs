namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Graphics modes of an EMF device context, as the EMF format gives them.
    /// </summary>
    public enum EmfGraphicsMode
    {
        GM_COMPATIBLE = 1
    }
}
