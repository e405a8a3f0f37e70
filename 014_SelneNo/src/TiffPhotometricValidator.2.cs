/*
 * Reports whether TIFF options request YCbCr photometric data with any compression except JPEG or
 * old-style JPEG.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

[SingleUse]
internal static class TiffPhotometricValidator
{
    [SingleUse]
    public static bool IsYcbcrWithoutJpeg(TiffOptions tiffOptions) => tiffOptions.Photometric == TiffPhotometrics.Ycbcr && tiffOptions.Compression != TiffCompressions.Jpeg && tiffOptions.Compression != TiffCompressions.Ojpeg;
}
