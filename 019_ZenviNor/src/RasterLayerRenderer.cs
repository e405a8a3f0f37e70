/*
 * Draws an image source onto a canvas. The visible area is the source bounds intersected with a
 * rectangle at the origin with the element's size. When a clipper is set, the source renders that
 * area itself. Otherwise the area is clipped to the destination, and pixels come from a channel
 * compositor, run first through the source's effect pipeline into a temporary buffer when effects
 * exist. The result is blended and written to the canvas tile by tile.
 */
using ZenviNor;
using System;
[StringValue]
internal sealed partial class RasterLayerRenderer : DrawingElementBase
{
    private readonly RenderOptions6 renderOptions;
    private readonly IRenderOptions2 clipper;
    public RasterLayerRenderer(ImageSource source, Size size, RenderOptions6 options, IRenderOptions2 clipOptions) : base(source, size)
    {
        this.renderOptions = options;
        this.clipper = clipOptions;
        // cxtq keeps the source, and GetSourceBitmap returns it.
        this.cxtq = source;
    }
    public ImageSource GetSourceBitmap()
    {
        return this.cxtq;
    }
    public IRenderOptions2 GetClipper()
    {
        return this.clipper;
    }
    public override void Draw(Rectangle destination, RasterCanvas canvas, Point origin, Point end)
    {
        this.RenderClipped(destination, canvas, origin, end);
    }
    public void RenderClipped(Rectangle destination, RasterCanvas canvas, Point origin, Point end)
    {
        ImageSource source = this.GetSourceBitmap();
        MemoryRasterImage buffer;
        IRegionFiller filler;
        Rectangle visible;
        PlotItemBase[] effects;
        Rectangle clipped;
        IBoundsAware pipeline;
        CompositeRenderer composite;
        RectangleDrawer drawer;
        Rectangle sourceBounds = source.elum();
        Rectangle bounds = new Rectangle(sourceBounds.Left, sourceBounds.Top, sourceBounds.Width, sourceBounds.Height);
        int x = origin.X;
        int y = origin.Y;
        int width = this.GetSize().Width;
        int height = this.GetSize().Height;
        // Example: bounds (0,0,100,100), origin (50,50) and size 80×80 give a visible area of
        // (50,50,50,50).
        visible = Rectangle.Intersect(bounds, new Rectangle(x, y, width, height));
        // The clipper path ignores the destination and canvas and returns before any buffer is
        // made.
        if (this.clipper != null)
        {
            source.Render(visible, renderOptions, clipper);
            return;
        }
        clipped = Rectangle.Intersect(visible, destination);
        if (!clipped.IsVisible)
        {
            return;
        }
        // The pixel array covers the whole destination, for example 10×20 gives 200 entries.
        filler = new PixelBlender.ChannelCompositor(source, clipped, origin, destination, new int[destination.Width * destination.Height]);
        effects = PixelBlender.RenderPipeline.GetEffects(source);
        buffer = null;
        // The finally block disposes the effects buffer even when the pipeline or tile writing
        // throws.
        try
        {
            if (effects.Length != 0)
            {
                buffer = new MemoryRasterImage(canvas, destination.Width, destination.Height);
                pipeline = PixelBlender.RenderPipeline.BuildPipeline(filler, buffer, destination, effects);
                TileWriter2.WriteTiles(destination, pipeline, null);
                // After the effects pass, blending reads from the buffer instead of the raw
                // compositor.
                filler = buffer;
            }
            // The offset negates the destination's top-left, clamped at zero: a left of 30 gives
            // -30 and a left of -5 gives 0.
            composite = new CompositeRenderer(new IRegionFiller[] { new ImageBlender(filler, destination, source.__ndeab3e5ce9ddae224664f6d2(), source.eluq(), new Point(-Math.Max(0, destination.Left), -Math.Max(0, destination.Top)), true), new OffsetRenderer(canvas) });
            drawer = new RectangleDrawer(canvas, composite);
            TileWriter2.WriteTiles(destination, drawer, null);
        }
        finally
        {
            if (buffer != null)
            {
                buffer.Dispose();
            }
        }
    }
}
