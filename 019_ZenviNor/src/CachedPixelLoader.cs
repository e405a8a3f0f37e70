/*
 * Wraps another region filler so that each filled block of 32-bit pixels is also written to a
 * render cache and drawn through a context registered for this wrapper, before the pixels reach
 * the innermost filler. The constructor registers the context and disposal unregisters it, and the
 * lookup in FillRegion uses that registration. IndexedImageLoader creates one of these per render
 * and disposes it in a finally block.
 */
using System;
using ZenviNor;

internal sealed class CachedPixelLoader : DisposableObject, IRegionFiller
{
    private readonly IRegionFiller m_inner;
    private readonly RasterCanvas m_source;

    public CachedPixelLoader(RasterCanvas source, IRegionFiller inner)
    {
        m_inner = inner;
        m_source = source;
        RegisterContext();
    }

    public IRegionFiller GetInner()
    {
        return m_inner;
    }

    public RasterCanvas GetSource()
    {
        return m_source;
    }

    public void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923745170));
        }

        // The caller must pass start as the rectangle's top-left and end as its exclusive
        // bottom-right; a rectangle at (10,20) of size 30x5 needs start (10,20) and end (40,25).
        if (start != rectangle.Location)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923745165), ResourceStrings2.GetString(-923412154));
        }

        if (end != new Point(rectangle.Right, rectangle.Bottom))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923745160), ResourceStrings2.GetString(-923411734));
        }

        // pixels may be longer than Width*Height but not shorter; a 30x5 region needs at least 150
        // entries.
        int pixelCount = rectangle.Width * rectangle.Height;
        if (pixels.Length < pixelCount)
        {
            throw new ArgumentOutOfRangeException(
                ResourceStrings2.GetString(-923745203),
                ResourceStrings2.GetString(-923411866) + pixelCount.ToString() + ResourceStrings2.GetString(-923411910));
        }

        // The cache key mixes the source's hash with the hash of RendererCache.ancl; a null result
        // skips the cache write, and the draw below still runs with a null cache.
        RenderCache2 cache = RendererCache.GetRenderer(m_source, m_source.GetHashCode() ^ RendererCache.ancl.GetHashCode());
        if (cache != null)
        {
            cache.WriteInts(rectangle, pixels);
        }

        ContextRegistry.Find(this).Draw(m_source, rectangle, pixels, m_source.GetColorPalette(), cache);

        // Nested CachedPixelLoaders are skipped and only the innermost other filler receives the
        // pixels, so the cache write and the draw above happen once per call rather than once per
        // wrapper level.
        IRegionFiller target = m_inner;
        while (target is CachedPixelLoader)
        {
            target = ((CachedPixelLoader)target).m_inner;
        }

        target.FillRegion(rectangle, pixels, start, end);
    }

    protected override void ReleaseManagedResources()
    {
        ContextRegistry.Unregister(this);
        base.ReleaseManagedResources();
    }

    private void RegisterContext()
    {
        ContextRegistry.Register(this, m_source);
    }
}
