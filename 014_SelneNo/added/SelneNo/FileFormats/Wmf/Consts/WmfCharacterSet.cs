namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Character sets of a WMF or EMF logical font, as the WMF format numbers them.
    /// </summary>
    public enum WmfCharacterSet
    {
        Ansi = 0x00,
        Default = 0x01,
        Symbol = 0x02,
        Mac = 0x4D,
        Shiftjis = 0x80,
        Hangul = 0x81,
        Johab = 0x82,
        Gb2312 = 0x86,
        Chinesebig5 = 0x88,
        Greek = 0xA1,
        Turkish = 0xA2,
        Vietnamese = 0xA3,
        Hebrew = 0xB1,
        Arabic = 0xB2,
        Baltic = 0xBA,
        Russian = 0xCC,
        Thai = 0xDE,
        Easteurope = 0xEE,
        Oem = 0xFF
    }
}
