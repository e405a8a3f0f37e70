/*
 * Builds a TIFF exporter from TiffOptions by passing them straight to its base.
 */
using Aspose.PSD.ImageOptions;

/// <summary>
/// Tiff exporter
/// </summary>
internal sealed class TiffOptionsHandler : TiffOptionsBase, ITiffExporter
{
    public TiffOptionsHandler(TiffOptions options)
        : base(options)
    {
    }
}
