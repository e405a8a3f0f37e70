/*
 * Adds a JPEG rule to TIFF options validation. JPEG and old-style JPEG compression require three
 * equal sample depths between 2 and 8 bits; every other case goes straight to the base check.
 */
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class TiffPhotometricChecker : TiffOptionsValidator, IFlagQuery
{
    public override bool Check(bool suppressErrors)
    {
        if (this.Compression == TiffCompressions.Jpeg || this.Compression == TiffCompressions.Ojpeg)
        {
            // Example: {8,8,8} passes on to the base check, while {8,8} or {16,16,16} fails.
            if (this.BitsPerSample.Length == 3 && this.BitsPerSample[0] == this.BitsPerSample[1]
                && this.BitsPerSample[0] == this.BitsPerSample[2]
                && this.BitsPerSample[0] >= 2 && this.BitsPerSample[0] <= 8)
            {
                return base.Check(suppressErrors);
            }

            // On failure, the result is false when errors are suppressed; otherwise the mismatch
            // is thrown.
            if (suppressErrors)
            {
                return false;
            }

            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(
                string.Format(
                    StringDecoder.DecodeString(312902098),
                    TiffOptionsValidator.FormatSamples(this.BitsPerSample),
                    this.Photometric,
                    this.Compression),
                SelneNo.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
        }

        return base.Check(suppressErrors);
    }
}
