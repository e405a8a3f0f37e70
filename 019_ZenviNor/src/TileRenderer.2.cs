/*
 * Renders a text layer's pixels into a destination raster for one requested rectangle. The
 * rasterised text is cached on the image: it is built on first use, reused afterwards, and cleared
 * and disposed if anything throws, so the next call rebuilds it. Without a clip region, the raster
 * may pass through the layer's effects into a temporary cache and is then blended in with the
 * layer's blend signature and opacity. With a clip region, the image renders itself.
 */
using System;
using ZenviNor;

[MarkedCode]
internal sealed partial class TileRenderer : ImageLayerBase
{
    public TileRenderer(PsdImage image, Size size, ColorSpaceInfo settings, ClipRegion2 clip) : base(image, size)
    {
        renderSettings = settings;
        clipRegion = clip;
    }

    public override void Process(Rectangle rectangle, RasterImage destination, Point start, Point end)
    {
        RenderRegion(rectangle, destination, start, end);
    }

    public void RenderRegion(Rectangle rectangle, RasterImage destination, Point start, Point end)
    {
        EldeTix image = (EldeTix)GetImage();
        string text = image.Text;
        // Text that is empty or only whitespace draws nothing and leaves the cached renderer
        // untouched.
        if (string.IsNullOrEmpty(text.Trim()))
        {
            return;
        }

        string[] lines = text.Split(new[] { '\r', '\u0003' });
        if (lines.Length == 0)
        {
            return;
        }

        RasterImage renderer = image.GetRenderer();
        try
        {
            if (renderer == null)
            {
                PixelBufferFactory factory = new PixelBufferFactory(image, renderSettings);
                renderer = factory.Create(false);
                image.SetRenderer(renderer);
            }

            // The area is the overlap of the layer's placed bounds, a window of this layer's size
            // at start, and the requested rectangle. It only decides whether anything is drawn,
            // since rendering then covers the whole rectangle.
            Rectangle imageBounds = new Rectangle(image.GetLeft(), image.GetTop(), renderer.Width, renderer.Height);
            Size size = GetSize();
            Rectangle visibleBounds = Rectangle.Intersect(imageBounds, new Rectangle(start.X, start.Y, size.Width, size.Height));
            Rectangle area = Rectangle.Intersect(visibleBounds, rectangle);

            if (clipRegion == null)
            {
                if (area.IsVisible)
                {
                    IPixelSink source = new RenderKit.MaskedTileSource(renderer, (PsdImage)image, PixelBufferFactory.DefaultOptions, new int[rectangle.Width * rectangle.Height], rectangle);
                    ColorUtil[] effects = RenderKit.TileProcessor.GetEffects(image);
                    PixelCache cache = null;
                    try
                    {
                        // With effects, the cache is sized to the rectangle and takes the
                        // destination's properties. The effects are rendered into it, and it then
                        // replaces the masked source for blending.
                        if (effects.Length != 0)
                        {
                            cache = new PixelCache(destination, rectangle);
                            FillOperation operation = RenderKit.TileProcessor.CreateOperation(source, cache, rectangle, effects);
                            ImageRenderer3.Render(rectangle, operation, (IFrameSink)null);
                            source = cache;
                        }

                        // The blend stage and the writer into the destination are chained in this
                        // order and driven together over the rectangle.
                        IPixelSink[] sinks =
                        {
                            new ImageLayerRenderer(source, rectangle, image.GetFormatSignature(), image.GetOpacity(), default(Point), true),
                            new PixelWriter((FillContext)destination)
                        };
                        ImageSequence sequence = new ImageSequence(sinks);
                        CompositeRenderer composite = new CompositeRenderer(destination, sequence);
                        ImageRenderer3.Render(rectangle, composite, (IFrameSink)null);
                        return;
                    }
                    finally
                    {
                        if (cache != null)
                        {
                            cache.Dispose();
                        }
                    }
                }
            }
            else
            {
                Rectangle clipBounds = new Rectangle(image.GetLeft(), image.GetTop(), renderer.Width, renderer.Height);
                image.RenderClipped(clipBounds, renderSettings, clipRegion);
            }
        }
        catch (Exception)
        {
            // Detaching the renderer before disposing it keeps a failed raster from being reused.
            // An ObjectDisposedException from disposal is ignored so that the first exception is
            // the one rethrown.
            image.SetRenderer(null);
            if (renderer != null)
            {
                try
                {
                    renderer.Dispose();
                }
                catch (ObjectDisposedException)
                {
                }
            }

            throw;
        }
    }
}
