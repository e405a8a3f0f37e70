/*
 * Adds three TIFF tags to the list from GetDataTypes(), one per stage: BitsPerSample when a strip
 * begins, Photometric when a tile begins, and SamplesPerPixel when image data is written. Each tag
 * is taken from the options set in the constructor. A value is copied from GetOptions() where that
 * has the tag, and a default is used otherwise.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

/// <summary>
/// Writes the colour tags of an RGB TIFF image.
/// </summary>
internal sealed class TiffColorTagWriter : TiffBitsPerSampleWriter
{
    private static readonly ushort[] DefaultBitsPerSample = new ushort[] { 8, 8, 8 };

    public TiffColorTagWriter(RasterImage image, TiffOptions options, Rectangle bounds)
        : base(image, options, bounds)
    {
        // Tag values come from fresh uncompressed RGB options set here, not from the options
        // argument, which goes only to the base.
        SetTiffOptions(new TiffOptions(TiffExpectedFormat.TiffNoCompressionRgb));
    }

    public override void OnBeginStrip()
    {
        TiffOptions options = GetOptions();
        TiffDataType tag = WithBitsPerSample(options).GetTagByType(TiffTags.BitsPerSample);
        GetDataTypes().Add(tag);
    }

    public override void OnBeginTile()
    {
        TiffOptions options = GetOptions();
        TiffPhotometrics photometric = TiffPhotometrics.Rgb;
        if (options.IsTagPresent(TiffTags.Photometric))
        {
            photometric = options.Photometric;
        }

        TiffOptions target = GetTiffOptions();
        target.Photometric = photometric;
        TiffDataType tag = target.GetTagByType(TiffTags.Photometric);
        GetDataTypes().Add(tag);
    }

    public override void OnWriteImageData()
    {
        TiffOptions options = GetOptions();
        // SamplesPerPixel is read only after BitsPerSample has been set on the same options.
        TiffDataType tag = WithBitsPerSample(options).GetTagByType(TiffTags.SamplesPerPixel);
        GetDataTypes().Add(tag);
    }

    private TiffOptions WithBitsPerSample(TiffOptions options)
    {
        ushort[] bitsPerSample = DefaultBitsPerSample;
        if (options.IsTagPresent(TiffTags.BitsPerSample))
        {
            bitsPerSample = options.BitsPerSample;
        }

        TiffOptions target = GetTiffOptions();
        target.BitsPerSample = bitsPerSample;
        return target;
    }
}
