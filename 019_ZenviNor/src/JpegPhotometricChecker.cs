/*
 * Adds a JPEG check in front of the base photometric check. For Jpeg or Ojpeg compression, bits
 * per sample must hold exactly three equal values from 2 to 8. Otherwise it returns false when
 * silent, or throws a TiffImageException describing the mismatch. Other compressions, and samples
 * that pass, defer to the base check.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.ImageOptions;

/// <summary>
/// Tiff Image reader tags helper
/// </summary>
internal sealed class JpegPhotometricChecker : PhotometricBase, IFlagProvider
{
    public override bool HasFlag(bool silent)
    {
        if (aypy == TiffCompressions.Jpeg || aypy == TiffCompressions.Ojpeg)
        {
            // For example, 8,8,8 passes, while 8,8 or 8,8,16 fails.
            if (bitsPerSample.Length != 3 || !(bitsPerSample[0] == bitsPerSample[1] && bitsPerSample[0] == bitsPerSample[2] && (bitsPerSample[0] >= 2 && bitsPerSample[0] <= 8)))
            {
                if (silent)
                {
                    return false;
                }
                else
                {
                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747872), PhotometricBase.FormatUshortArray(bitsPerSample), photometric, aypy), TiffOptionsError.PhotometricSppMismatch);
                }
            }
        }
        return base.HasFlag(silent);
    }
}
