/*
 * Draws a text layer into a region of a raster container, or passes it to a partial raw-data
 * loader instead. ProcessRasterRegion skips blank text, rasterizes the text once and caches it on
 * the layer, then intersects the layer's rectangle with this drawer's area at the container
 * position and with the requested bounds. Without a loader it runs the layer's raw-layer filters,
 * if any, then blends the result into the container. On any exception the cached image is dropped
 * and disposed before rethrowing.
 */
using System;

/// <summary>
/// Draws a text layer into a raster image.
/// </summary>
[Tag]
internal sealed class PartialRawDataLayer : RasterDrawer
{
    /// <summary>
    /// Passed both to the text rasterizer and to LoadRawData.
    /// </summary>
    private readonly SelneNo.RawDataSettings rawDataSettings;
    /// <summary>
    /// Null selects compositing into the container; non-null routes the text to LoadRawData instead
    /// of drawing it.
    /// </summary>
    private readonly SelneNo.IPartialRawDataLoader rawDataLoader;

    /// <summary>
    /// Initializes a new instance of the <see cref="PartialRawDataLayer"/> class.
    /// </summary>
    /// <param name="renderer">The layer.</param>
    /// <param name="textLargeArea">The text large area.</param>
    /// <param name="rawDataSettings">The raw data settings.</param>
    /// <param name="rawDataLoader">The partial raw data loader.</param>
    public PartialRawDataLayer(PsdLayer renderer, SelneNo.Size textLargeArea, SelneNo.RawDataSettings rawDataSettings, SelneNo.IPartialRawDataLoader rawDataLoader)
        : base(renderer, textLargeArea)
    {
        this.rawDataSettings = rawDataSettings;
        this.rawDataLoader = rawDataLoader;
    }

    /// <summary>
    /// Forwards unchanged to ProcessRasterRegion.
    /// </summary>
    public override void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle bounds, SelneNo.RasterImage container, SelneNo.Point containerPosition, SelneNo.Point imagePosition)
    {
        this.ProcessRasterRegion(bounds, container, containerPosition, imagePosition);
    }

    public void ProcessRasterRegion(SelneNo.Rectangle bounds, SelneNo.RasterImage container, SelneNo.Point containerPosition, SelneNo.Point imagePosition)
    {
        TextLayer textBox = (TextLayer)this.GetCanvas();
        string text = textBox.InnerText;
        if (string.IsNullOrEmpty(text.Trim())) return;
        if (text.Split(new[] { '\r', '\u0003' }).Length == 0) return;

        // The cache lives on the layer, so later calls reuse one rendering until it is cleared.
        SelneNo.RasterImage textImage = textBox.LayerCache;
        try
        {
            if (textImage == null)
            {
                TextRasterizer renderer = new TextRasterizer(textBox, this.rawDataSettings);
                SelneNo.RasterImage renderedImage = renderer.Render(false);
                textImage = renderedImage;
                textBox.LayerCache = textImage;
            }

            SelneNo.Rectangle orgTbBounds = new SelneNo.Rectangle(textBox.GetLeft(), textBox.GetTop(), textImage.Width, textImage.Height);

            int pntX = containerPosition.X;
            int pntY = containerPosition.Y;
            SelneNo.Size imgSizeScope = this.GetSize();
            int pntWidth = imgSizeScope.Width;
            imgSizeScope = this.GetSize();
            int pntHeight = imgSizeScope.Height;
            SelneNo.Rectangle pointRect = new SelneNo.Rectangle(pntX, pntY, pntWidth, pntHeight);
            // Example: text at (10,10) rendered 100x20, drawer area 50x50 at container (0,0),
            // bounds (0,0,200,200) gives (10,10,40,20).
            SelneNo.Rectangle drawBounds = SelneNo.Rectangle.Intersect(SelneNo.Rectangle.Intersect(orgTbBounds, pointRect), bounds);

            if (this.rawDataLoader == null)
            {
                if (drawBounds.cyto)
                {
                    // The pixel array is sized from the full bounds, not from drawBounds.
                    SelneNo.IPartialArgb32PixelLoader source = new LayerRenderer.LayerPixelLoader(textImage, textBox, TextRasterizer.TransparentArgb, new int[bounds.Width * bounds.Height], bounds);

                    ImageSegment[] filters = LayerRenderer.LayerCompositor.CollectRawLayers(textBox);

                    BufferedArgbImage buffer = null;
                    try
                    {
                        // When the layer has filters, their chained output lands in a buffer over
                        // the container, and that buffer becomes the blend source.
                        if (filters.Length != 0)
                        {
                            buffer = new BufferedArgbImage(container, bounds);

                            IRegionInvalidator chain = LayerRenderer.LayerCompositor.CreateLoaderChain(source, buffer, bounds, filters);

                            TileProcessor.Process(bounds, chain, null);

                            source = buffer;
                        }

                        // The first loader applies the layer's blend mode and opacity; the second
                        // writes the blended pixels into the container.
                        CompositePixelLoader2 loaders = new CompositePixelLoader2(new SelneNo.IPartialArgb32PixelLoader[]
                        {
                            new PartialPixelLoader(source, bounds, textBox.GetBlendModeKey(), textBox.GetOpacity(), default(SelneNo.Point), true),
                            new PartialArgbPixelLoader((IPixelWriter)container)
                        });

                        PartialPixelLoader2 layerRenderer = new PartialPixelLoader2(container, loaders);

                        TileProcessor.Process(bounds, layerRenderer, null);

                        return;
                    }
                    finally
                    {
                        // Runs on the early return as well, so the filter buffer is always
                        // released.
                        buffer?.Dispose();
                    }
                }

                return;
            }

            SelneNo.Rectangle rectangle = new SelneNo.Rectangle(textBox.GetLeft(), textBox.GetTop(), textImage.Width, textImage.Height);
            textBox.LoadRawData(rectangle, this.rawDataSettings, this.rawDataLoader);
        }
        catch (Exception)
        {
            // Clearing the cache first makes the next call rasterize again rather than reuse the
            // image disposed below.
            textBox.LayerCache = null;
            if (textImage != null)
            {
                try
                {
                    textImage.Dispose();
                }
                catch (ObjectDisposedException)
                {
                    // Ignore.
                }
            }

            // Rethrows the original exception with its stack trace after cleanup.
            throw;
        }
    }
}
