/// <summary>
/// Adds one rule before the base TIFF validation: with JPEG or old-style JPEG compression there
/// must be exactly one bits-per-sample value from 2 to 8. A breach returns false when silent and
/// otherwise throws DecodeException with a mismatch error code.
/// </summary>
internal sealed class JpegStrictDecoder : TiffImageValidator, IValidatable
{
    public JpegStrictDecoder(ImageSource source) : base(source)
    {
    }
    
    public override bool Validate(bool silent)
    {
        if (compression == TiffCompression.Jpeg || compression == TiffCompression.Ojpeg)
        {
            if (bitsPerSample.Length != 1 || bitsPerSample[0] < 2 || bitsPerSample[0] > 8)
            {
                if (silent)
                    return false;
                throw new DecodeException(string.Format(StringTable.Get(2013420467), TiffImageValidator.FormatArray(bitsPerSample), photometric, compression, 2, 8), ErrorCode.PhotometricBitsPerSampleMismatch);
            }
        }
        // Reached when the compression is not JPEG or the JPEG rule passes.
        return base.Validate(silent);
    }
}
