/// <summary>
/// For JPEG and old-style JPEG compression, only three equal bits-per-sample values from 2 to 8 are
/// accepted, so {8,8,8} passes while {8,8} or {12,12,12} fail. A failure returns false when silent
/// and otherwise throws a DetailedException carrying PhotometricSppMismatch. Every other case falls
/// through to the base validation.
/// </summary>
internal sealed class JpegSamplesValidator : ImageFormatValidator, IImageValidator
{
    public JpegSamplesValidator(CompressionOptions options)
        : base(options)
    {
    }

    public override bool ValidateSettings(bool silent)
    {
        if (compression == CompressionType.Jpeg || compression == CompressionType.Ojpeg)
        {
            if (bitsPerSample.Length != 3 || bitsPerSample[0] != bitsPerSample[1] || bitsPerSample[0] != bitsPerSample[2] || bitsPerSample[0] < 2 || bitsPerSample[0] > 8)
            {
                if (silent)
                {
                    return false;
                }
                throw new DetailedException(string.Format(ResourceCache.Lookup(596793740), ImageFormatValidator.FormatArray(bitsPerSample), photometric, compression), ErrorCode2.PhotometricSppMismatch);
            }
        }
        return base.ValidateSettings(silent);
    }
}
