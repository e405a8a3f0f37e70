namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ pixel formats, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusPixelFormat
    {
        PixelFormatUndefined = 0,
        PixelFormat24bppRGB = 0x00021808,
        PixelFormat32bppRGB = 0x00022009,
        PixelFormat32bppARGB = 0x0026200A
    }
}
