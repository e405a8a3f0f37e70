/*
 * Accepts TIFF options only for YCbCr photometrics whose compression is neither Jpeg nor Ojpeg.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

[Api]
internal static class TiffValidation {
    [Api]
    public static bool IsSupportedTiffOptions(TiffOptions options) {
        if (options.Photometric != TiffPhotometrics.Ycbcr) {
            return false;
        }

        if (options.Compression == TiffCompressions.Jpeg) {
            return false;
        }

        // Reached only for YCbCr input.
        return options.Compression != TiffCompressions.Ojpeg;
    }
}
