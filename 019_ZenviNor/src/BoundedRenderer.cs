/// <summary>
/// Wraps another region filler so that each FillRegion call first draws through the ContextRegistry
/// entry for this instance, passing its palette, and then forwards the same arguments to the inner
/// filler. The constructor registers the instance with the canvas through Attach, FillRegion looks
/// that registration up on every call, and Unhook removes it. The size, bounds and both DPI getters
/// all report the stored rectangle's width and height, with GetBounds moved to origin 0,0.
/// </summary>
internal sealed class BoundedRenderer : IRegionFiller, IViewportMetrics
{
    private readonly ZenviNor.Rectangle bounds;

    private IRegionFiller inner;

    private ZenviNor.IColorPalette palette;

    public BoundedRenderer(RasterCanvas canvas, ZenviNor.Rectangle bounds, IRegionFiller inner, ZenviNor.IColorPalette palette)
    {
        this.bounds = bounds;
        this.palette = palette;
        Attach(canvas, inner);
    }

    public ZenviNor.Size GetSize()
    {
        return new ZenviNor.Size(bounds.Width, bounds.Height);
    }

    public ZenviNor.Rectangle GetBounds()
    {
        return new ZenviNor.Rectangle(0, 0, bounds.Width, bounds.Height);
    }

    public int GetDpiX()
    {
        return bounds.Width;
    }

    public int GetDpiY()
    {
        return bounds.Height;
    }

    public void FillRegion(ZenviNor.Rectangle area, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
    {
        ContextRegistry registry = ContextRegistry.Find(this);
        registry.Draw(this, area, pixels, palette, null);
        inner.FillRegion(area, pixels, start, end);
    }

    public void Unhook()
    {
        ContextRegistry.Unregister(this);
    }

    private void Attach(RasterCanvas canvas, IRegionFiller target)
    {
        ContextRegistry.Register(this, canvas);
        inner = target;
    }
}
