/*
 * Draws one PSD layer into a raster target. Without a filter it composites the layer's pixels
 * directly; with a filter it hands the visible region to the layer itself. The constructor keeps
 * the layer, color space and filter in fields that RenderClipped reads, and the overridden render
 * entry point only forwards to it.
 */
using System;

[MarkedCode]
internal sealed partial class LayerRenderer : ImageLayerBase
{
    public LayerRenderer(PsdImage layer, ZenviNor.Size size, ColorSpaceInfo colorSpace, ClipRegion2 filter)
        : base(layer, size)
    {
        buzc = colorSpace;
        buzd = filter;
        buze = layer;
    }

    public PsdImage GetParentLayer()
    {
        PsdImage layer = buze;
        return layer;
    }

    public ClipRegion2 GetFilter()
    {
        ClipRegion2 filter = buzd;
        return filter;
    }

    public override void __nd9b891b73bb237261ae6dadf(ZenviNor.Rectangle area, RasterImage target, ZenviNor.Point origin, ZenviNor.Point targetOffset)
    {
        RenderClipped(area, target, origin, targetOffset);
    }

    public void RenderClipped(ZenviNor.Rectangle area, RasterImage target, ZenviNor.Point origin, ZenviNor.Point targetOffset)
    {
        PsdImage layer = GetParentLayer();
        ZenviNor.Rectangle layerBounds = layer.GetBounds();
        ZenviNor.Rectangle bounds = new ZenviNor.Rectangle(layerBounds.Left, layerBounds.Top, layerBounds.Width, layerBounds.Height);
        ZenviNor.Size size = ebow();
        // The visible region is the layer's bounds cut to a rectangle of this renderer's size
        // placed at origin. For example, a layer at (0,0,100,100) with origin (50,50) and size
        // 100×100 gives (50,50,50,50).
        ZenviNor.Rectangle visible = ZenviNor.Rectangle.Intersect(bounds, new ZenviNor.Rectangle(origin.X, origin.Y, size.Width, size.Height));

        if (buzd == null)
        {
            // Only the part of the visible region that also lies in area is drawn, and an empty
            // result draws nothing.
            ZenviNor.Rectangle clipped = ZenviNor.Rectangle.Intersect(visible, area);

            if (clipped.IsVisible)
            {
                // The int buffer has one entry for each pixel of the whole area, not just of the
                // clipped part.
                IPixelSink source = new RenderKit.MaskedTileSource(layer, clipped, origin, area, new int[area.Width * area.Height]);
                ColorUtil[] effects = RenderKit.TileProcessor.bduj(layer);
                PixelCache cache = null;

                try
                {
                    // When effects exist, they are first rendered into a PixelCache over the
                    // target, and that cache then replaces the masked tiles as the compositing
                    // source.
                    if (effects.Length != 0)
                    {
                        cache = new PixelCache(target, area.Width, area.Height);
                        FillOperation operation = RenderKit.TileProcessor.bdui(source, cache, area, effects);
                        ImageRenderer3.dyyr(area, operation, (IFrameSink)null);
                        source = cache;
                    }

                    // This offset moves area's top-left corner to zero and ignores negative edges.
                    // Left 10 gives -10, and Left -5 gives 0.
                    IPixelSink[] sinks = new IPixelSink[]
                    {
                        new ImageLayerRenderer(source, area, layer.GetFormatSignature(), layer.GetEffectiveOpacity(), new ZenviNor.Point(-Math.Max(0, area.Left), -Math.Max(0, area.Top)), true),
                        new PixelWriter((FillContext)target)
                    };
                    ImageSequence sequence = new ImageSequence(sinks);
                    CompositeRenderer renderer = new CompositeRenderer(target, sequence);
                    ImageRenderer3.dyyr(area, (FillOperation)renderer, (IFrameSink)null);
                }
                finally
                {
                    // A cache exists only when effects ran, and it is disposed even if compositing
                    // throws.
                    if (cache != null)
                    {
                        cache.Dispose();
                    }
                }
            }
        }
        else
        {
            layer.__neeb285ee049f66757a6fd6f2(visible, buzc, buzd);
        }
    }
}
