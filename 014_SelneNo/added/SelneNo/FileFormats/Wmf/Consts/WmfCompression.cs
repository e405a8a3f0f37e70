namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Compressions of a device-independent bitmap, as the WMF format numbers them.
    /// </summary>
    public enum WmfCompression
    {
        BI_RGB = 0x0000,
        BI_BITFIELDS = 0x0003,
        BI_CMYK = 0x000B
    }
}
