namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// TIFF compression schemes, as the TIFF format numbers them.
    /// </summary>
    public enum TiffCompressions
    {
        None = 1,
        CcittRle = 2,
        CcittFax3 = 3,
        Ccitt3 = 3,
        CcittFax4 = 4,
        Ccitt4 = 4,
        Lzw = 5,
        Ojpeg = 6,
        Jpeg = 7,
        AdobeDeflate = 8,
        CcittRleW = 32771,
        Packbits = 32773,
        Deflate = 32946
    }
}
