using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.ImageOptions;

/// <summary>
/// Checks that JPEG compressed images have a supported bits per sample value
/// </summary>
internal sealed class JpegPhotometricValidator : PhotometricBase, IFlagProvider
{
    /// <summary>
    /// Checks the photometric settings
    /// </summary>
    /// <param name="silent">Whether to return false instead of throwing</param>
    /// <returns>Returns the result of the check</returns>
    public override bool HasFlag(bool silent)
    {
        // JPEG and old-style JPEG need exactly one sample size in 2..8; for example {8,8,8} fails
        // because it has three entries.
        if ((aypy == TiffCompressions.Jpeg || aypy == TiffCompressions.Ojpeg)
            && (bitsPerSample.Length != 1 || bitsPerSample[0] < 2 || bitsPerSample[0] > 8))
        {
            if (silent)
            {
                return false;
            }

            throw new TiffImageException(
                string.Format(ResourceStrings2.GetString(-923748241), FormatUshortArray(bitsPerSample), photometric, aypy, (ushort)2, (ushort)8),
                TiffOptionsError.PhotometricBitsPerSampleMismatch);
        }

        // Only when the JPEG rule passes do the base checks run.
        return base.HasFlag(silent);
    }
}
