namespace ZenviNor.FileFormats.Bmp
{
    /// <summary>
    /// Uint values match the BMP header compression field.
    /// </summary>
    public enum BitmapCompression : uint
    {
        Rgb = 0x0,
        Rle8 = 0x1,
        Rle4 = 0x2,
        Bitfields = 0x3,
        Jpeg = 0x4,
        Png = 0x5,
        AlphaBitfields = 0x6,
        /// <summary>
        /// DXT1 compression. The photometric interpretation for DXT1 is a
        /// combination of Color (C) and Alpha (A): Photometric=CCCA
        /// </summary>
        Dxt1 = 0x31545844,
    }
}
