using System.IO;
using SelneNo;

/// <summary>
/// Renders raster pages into a cached canvas.
/// </summary>
internal sealed class RasterExporter : ImageExporterBase
{
    /// <summary>
    /// This is null until the first RenderRaster call and is replaced on each call, so it holds
    /// only the last rendered page.
    /// </summary>
    private CachedRasterImage2 _canvas;

    /// <summary>
    /// Gets the canvas that holds the rendered pixels.
    /// </summary>
    public CachedRasterImage2 GetCanvas() => _canvas;
    private void SetCanvas(CachedRasterImage2 canvas) => _canvas = canvas;

    /// <inheritdoc/>
    protected override string GetFormatName() => StringDecoder.DecodeString(312614338);

    /// <inheritdoc/>
    protected override bool CanExport(Image image, ImageOptionsBase options)
        => false;

    /// <inheritdoc/>
    protected override bool ShouldStopExport()
        => true;

    /// <inheritdoc/>
    protected override void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream, ImageOptionsBase optionsBase, Rectangle encodingBounds)
    {
        // The canvas is sized to the encoding bounds, not the whole image, so its origin is the
        // top-left of those bounds.
        SetCanvas(new CachedRasterImage2(null, encodingBounds.Width, encodingBounds.Height));
        // The loader writes the loaded pixels into the canvas created just above.
        image.LoadPartialArgb32Pixels(encodingBounds, new PartialArgbPixelLoader(GetCanvas()));
    }
}
