/// <summary>
/// For JPEG and OJPEG compression, only a single bits-per-sample entry from 2 to 8 is accepted. For
/// example, {8,8,8} fails on length and {1} fails on range. A failure returns false when
/// suppressErrors is set, and otherwise throws DetailedException with
/// PhotometricBitsPerSampleMismatch. Settings that pass go on to base validation.
/// </summary>
internal sealed class ImageValidator : ImageFormatValidator, IImageValidator
{
    public ImageValidator(CompressionOptions options)
        : base(options)
    {
    }

    public override bool ValidateSettings(bool suppressErrors)
    {
        if ((this.compression == CompressionType.Jpeg || this.compression == CompressionType.Ojpeg) && (bitsPerSample.Length != 1 || bitsPerSample[0] < 2 || bitsPerSample[0] > 8))
        {
            if (suppressErrors)
                return false;

            throw new DetailedException(string.Format(ResourceCache.Lookup(596792845), ImageFormatValidator.FormatArray(bitsPerSample), this.photometric, this.compression, (ushort)2, (ushort)8), ErrorCode2.PhotometricBitsPerSampleMismatch);
        }

        return base.ValidateSettings(suppressErrors);
    }
}
