/*
 * Draws a raster canvas only when exactly one registration is pending for it with the expected
 * hash. Register and Render share a static, lock-guarded table that maps each canvas to a
 * reference count and a hash. Each Render call releases one registration, whether or not it drew.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class RenderCache
{
    private static readonly Dictionary<RasterCanvas, RenderCache.CacheEntry> entries = new Dictionary<RasterCanvas, RenderCache.CacheEntry>();
    private static readonly object syncRoot = new object();
    private static RenderCache instance = new RenderCache();

    public static RenderCache GetInstance()
    {
        return RenderCache.instance;
    }

    public void Register(RasterCanvas canvas, int hash)
    {
        lock (RenderCache.syncRoot)
        {
            // CacheEntry is a struct, so the copy read from the table is changed and then written
            // back.
            RenderCache.CacheEntry entry = new RenderCache.CacheEntry();
            if (RenderCache.entries.ContainsKey(canvas))
            {
                entry = RenderCache.entries[canvas];
            }
            ++entry.refCount;
            entry.hash = hash;
            RenderCache.entries[canvas] = entry;
        }
    }

    public void Render(RasterCanvas canvas, Rectangle bounds, IRegionFiller filler)
    {
        bool isRegistered;
        lock (RenderCache.syncRoot)
        {
            isRegistered = RenderCache.entries.ContainsKey(canvas);
            if (isRegistered)
            {
                RenderCache.CacheEntry entry = RenderCache.entries[canvas];
                // A second pending registration blocks drawing: after two Register calls the count
                // is 2, so Render skips drawing and leaves the count at 1. The hash must also
                // equal this singleton's hash XOR the canvas's hash.
                isRegistered = entry.refCount == 1 && entry.hash == (RenderCache.instance.GetHashCode() ^ canvas.GetHashCode());
            }
        }
        try
        {
            if (isRegistered)
            {
                ByteFlags ownerFlags = HierarchyHelper.GetRootOwner((CadRasterImage2) canvas);
                CompressionType4 licenseState = XmlNameMapper.GetLicenseState();
                // The caching renderer is chosen when owner flags and license state are both 0, or
                // when owner flags are 1; otherwise the filler is only delegated to.
                IRegionFiller regionFiller = (int) ownerFlags == 0 && (int) licenseState == 0 || (int) ownerFlags == 1 ? (IRegionFiller) new RenderCache.CachingRenderer(canvas, filler) : new DelegatingRenderer(filler);
                canvas.Draw(bounds, regionFiller);
            }
        }
        finally
        {
            // This runs even when drawing throws, so the count always drops by one, and the entry
            // is removed when it reaches zero.
            lock (RenderCache.syncRoot)
            {
                if (RenderCache.entries.ContainsKey(canvas))
                {
                    RenderCache.CacheEntry entry = RenderCache.entries[canvas];
                    --entry.refCount;
                    RenderCache.entries[canvas] = entry;
                    if (entry.refCount == 0)
                        RenderCache.entries.Remove(canvas);
                }
            }
        }
    }

    internal sealed class CachingRenderer : IRegionFiller
    {
        private readonly IRegionFiller inner;
        private readonly RasterCanvas canvas;

        public CachingRenderer(RasterCanvas canvas, IRegionFiller inner)
        {
            this.inner = inner;
            this.canvas = canvas;
        }

        /// <summary>
        /// Each filled region goes to the per-canvas renderer from RendererCache before it reaches
        /// the wrapped filler.
        /// </summary>
        public void FillRegion(Rectangle bounds, int[] pixels, Point sourcePoint, Point destinationPoint)
        {
            RendererCache.GetRenderer(this.canvas, this.canvas.GetHashCode() ^ RendererCache.ancl.GetHashCode()).djoc(bounds, pixels);
            this.inner.FillRegion(bounds, pixels, sourcePoint, destinationPoint);
        }
    }

    internal struct CacheEntry
    {
        public int refCount;
        public int hash;
    }
}
