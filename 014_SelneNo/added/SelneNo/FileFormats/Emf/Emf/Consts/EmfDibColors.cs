namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// How the colors of a device-independent bitmap are given, as the EMF format gives them.
    /// </summary>
    public enum EmfDibColors
    {
        DIB_RGB_COLORS = 0,
        DIB_PAL_COLORS = 1,
        DIB_PAL_INDICES = 2
    }
}
