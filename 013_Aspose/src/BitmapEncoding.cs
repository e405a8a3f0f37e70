/*
 * Bitmap encoding codes; 0 to 6 are small consecutive indexes, while Dxt1 is a large four-byte
 * code.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum BitmapEncoding : uint
{
    Rgb = 0,
    Rle8 = 1,
    Rle4 = 2,
    Bitfields = 3,
    Jpeg = 4,
    Png = 5,
    AlphaBitfields = 6,
    Dxt1 = 0x31545844
}
