namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Bits per pixel of a device-independent bitmap, as the WMF format numbers them.
    /// </summary>
    public enum DibBitCount
    {
        Bitcount1 = 0x0001,
        Bitcount2 = 0x0004,
        Bitcount3 = 0x0008,
        Bitcount4 = 0x0010,
        Bitcount5 = 0x0018,
        Bitcount6 = 0x0020
    }
}
