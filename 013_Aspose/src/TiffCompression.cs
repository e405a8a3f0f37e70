/*
 * TIFF compression codes; the values are sparse and not in numeric order (AdobeDeflate, 8, follows
 * Deflate), and None is 1, so a default zero matches no member.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum TiffCompression : ushort
{
    None = 1,
    CcittRle = 2,
    CcittFax3 = 3,
    CcittFax4 = 4,
    Lzw = 5,
    Ojpeg = 6,
    Jpeg = 7,
    Next = 32766,
    CcittRleW = 32771,
    Packbits = 32773,
    Thunderscan = 32809,
    It8Ctpad = 32895,
    It8Lw = 32896,
    It8Mp = 32897,
    It8Bl = 32898,
    PixarFilm = 32908,
    PixarLog = 32909,
    Deflate = 32946,
    AdobeDeflate = 8,
    Dcs = 32947,
    Jbig = 34661,
    Sgilog = 34676,
    Sgilog24 = 34677,
    Jp2000 = 34712
}
