/*
 * Adds a JPEG-specific check before the base photometric check. With Jpeg or Ojpeg compression
 * there must be exactly three samples with equal bit counts between 2 and 8, so {8,8,8} passes
 * while {16,16,16} or {8,8,8,8} fails. A failure returns false when exceptions are suppressed and
 * otherwise throws PhotometricSppMismatch.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.ImageOptions;

internal sealed class TiffPhotometricChecker : PhotometricBase, IFlagProvider
{
    public override bool HasFlag(bool suppressException)
    {
        if (compression == TiffCompressions.Jpeg || compression == TiffCompressions.Ojpeg)
        {
            bool uniformSamples = bitsPerSample.Length == 3
                && bitsPerSample[0] == bitsPerSample[1]
                && bitsPerSample[0] == bitsPerSample[2]
                && bitsPerSample[0] >= 2
                && bitsPerSample[0] <= 8;
            if (!uniformSamples)
            {
                if (suppressException)
                    return false;
                throw new TiffImageException(
                    string.Format(ResourceStrings2.GetString(-923747872), FormatUshortArray(bitsPerSample), photometric, compression),
                    TiffOptionsError.PhotometricSppMismatch);
            }
        }

        return base.HasFlag(suppressException);
    }
}
