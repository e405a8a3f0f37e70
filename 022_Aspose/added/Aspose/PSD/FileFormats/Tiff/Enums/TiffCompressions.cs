namespace Aspose.PSD.FileFormats.Tiff.Enums
{
    /// <summary>
    /// The TIFF compression schemes (tag 259).
    /// </summary>
    public enum TiffCompressions
    {
        None = 1,
        CcittRle = 2,
        CcittFax3 = 3,
        CcittFax4 = 4,
        Lzw = 5,
        Ojpeg = 6,
        Jpeg = 7,
        AdobeDeflate = 8,
        CcittRleW = 32771,
        Packbits = 32773,
        Deflate = 32946
    }
}
