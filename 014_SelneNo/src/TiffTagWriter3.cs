/*
 * Emits TIFF tags for output whose constructor hands cpos new options for the uncompressed RGB
 * expected format, keeping some values from the source. Each override reads source options via
 * bath(), sets one value on options obtained from cpor(), pulls the matching tag and appends it to
 * the list from batj(). BitsPerSample and SamplesPerPixel both come from
 * CreateBitsPerSampleOptions, so the two tags are built from the same sample layout.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffTagWriter3 : TiffBitsPerSampleHandler
{
    /// <summary>
    /// Three 8-bit samples, used when the source options carry no BitsPerSample tag.
    /// </summary>
    private static readonly ushort[] DefaultBitsPerSample = new ushort[] { 8, 8, 8 };

    public TiffTagWriter3(RasterImage image, TiffOptions options, Rectangle bounds) : base(image, options, bounds)
    {
        cpos(new TiffOptions(TiffExpectedFormat.TiffNoCompressionRgb));
    }

    public override void OnBeginStrip()
    {
        TiffOptions sourceOptions = bath();
        TiffDataType tag = CreateBitsPerSampleOptions(sourceOptions).GetTagByType(TiffTags.BitsPerSample);
        batj().Add(tag);
    }

    public override void AddPhotometricTag()
    {
        TiffOptions sourceOptions = bath();
        // Rgb is the fallback; the source Photometric value is used only when that tag is present
        // in the source.
        TiffPhotometrics photometric = TiffPhotometrics.Rgb;
        if (sourceOptions.IsTagPresent(TiffTags.Photometric))
        {
            photometric = sourceOptions.Photometric;
        }

        TiffOptions targetOptions = cpor();
        targetOptions.Photometric = photometric;
        TiffDataType tag = targetOptions.GetTagByType(TiffTags.Photometric);
        batj().Add(tag);
    }

    public override void AddSamplesPerPixelTag()
    {
        TiffOptions sourceOptions = bath();
        // Taken from options holding the same BitsPerSample as the BitsPerSample tag added in
        // OnBeginStrip.
        TiffDataType tag = CreateBitsPerSampleOptions(sourceOptions).GetTagByType(TiffTags.SamplesPerPixel);
        batj().Add(tag);
    }

    private TiffOptions CreateBitsPerSampleOptions(TiffOptions sourceOptions)
    {
        ushort[] bitsPerSample = DefaultBitsPerSample;
        if (sourceOptions.IsTagPresent(TiffTags.BitsPerSample))
        {
            bitsPerSample = sourceOptions.BitsPerSample;
        }

        TiffOptions targetOptions = cpor();
        targetOptions.BitsPerSample = bitsPerSample;
        return targetOptions;
    }
}
