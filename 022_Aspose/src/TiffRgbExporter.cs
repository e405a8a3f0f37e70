using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Tiff NoCompressionRgb exporter.
/// </summary>
internal sealed class TiffRgbExporter : TiffBitsPerSampleBlock
{
    #region Private fields
    static ItemMatcher<TiffDataType> bitsPerSampleMatcher;

    static ItemMatcher<TiffDataType> photometricMatcher;

    static ItemMatcher<TiffDataType> samplesPerPixelMatcher;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRgbExporter"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="options">The options.</param>
    /// <param name="destinationRectangle">The destination rectangle.</param>
    public TiffRgbExporter(RasterImage source, TiffOptions options, Rectangle destinationRectangle)
      : base(source, options, destinationRectangle)
         => this.SetTiffOptions(new TiffOptions(TiffExpectedFormat.TiffNoCompressionRgb));

    #region Private methods
    /// <summary>
    /// Three 8-bit samples, one each for red, green and blue.
    /// </summary>
    static ushort[] defaultBitsPerSample = new ushort[] { 8, 8, 8 };

    /// <summary>
    /// Applies the bits per sample of the given options to the exporter's options.
    /// </summary>
    /// <param name="options">The source options.</param>
    /// <returns>The exporter's options.</returns>
    private TiffOptions ApplyBitsPerSample(TiffOptions options)
    {
        var resBits = defaultBitsPerSample;
        // Bits per sample are copied only when the source options carry that tag; otherwise the
        // 8,8,8 default stays.
        if (options.IsTagPresent(TiffTags.BitsPerSample))
        {
            resBits = options.BitsPerSample;
        }

        var tiffOptions = this.GetTiffOptions();
        // This sets the exporter's own options object and also returns it, so callers see the
        // change whichever they hold.
        tiffOptions.BitsPerSample = resBits;

        return tiffOptions;
    }

    private static bool IsBitsPerSampleTag(TiffDataType item) => item.TagId == TiffTags.BitsPerSample;

    private static bool IsPhotometricTag(TiffDataType item) => item.TagId == TiffTags.Photometric;

    private static bool IsSamplesPerPixelTag(TiffDataType item) => item.TagId == TiffTags.SamplesPerPixel;
    #endregion
}
