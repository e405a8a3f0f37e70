using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// TIFF exporter that adds no behaviour of its own; all export work comes from TiffExporter.
/// </summary>
internal class TiffBitsPerSampleBlock : TiffExporter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffBitsPerSampleBlock"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="options">The image options.</param>
    /// <param name="sourceRegion">The source region.</param>
    public TiffBitsPerSampleBlock(RasterImage image, TiffOptions options, Rectangle sourceRegion) : base(image, options, sourceRegion)
    {
    }
}
