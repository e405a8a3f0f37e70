namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Text output options of an EMF text record, as the EMF format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfExtTextOutOptions
    {
        ETO_OPAQUE = 0x00000002,
        ETO_CLIPPED = 0x00000004,
        ETO_GLYPH_INDEX = 0x00000010,
        ETO_RTLREADING = 0x00000080,
        ETO_NO_RECT = 0x00000100,
        ETO_SMALL_CHARS = 0x00000200,
        ETO_PDY = 0x00002000
    }
}
