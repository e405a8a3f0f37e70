/*
 * Renders the document's page into a fresh pixel buffer for the requested bounds, overlays any
 * path layer through an alpha mask, and then copies the buffer to the caller's filler.
 * BitmapTracer traces the path layer into an image at the owner's DPI. PixelCache keeps that image
 * and re-traces only when the path items' payload bytes differ from those seen on the last call.
 * The renderer does not report itself empty and offers no region.
 */
using ZenviNor;

[StringValue]
internal sealed partial class ThumbnailRenderer : IBoundsHandler, IRegionRenderer
{
    /// <summary>
    /// Lives as long as the renderer, so repeated Draw calls with unchanged paths reuse one traced
    /// image.
    /// </summary>
    private readonly ThumbnailRenderer.PixelCache pixelCache;

    public ThumbnailRenderer(FillStyle3 doc)
    {
        this.pixelCache = new ThumbnailRenderer.PixelCache();
        this.dxwl = doc;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RenderOptions6 GetRegion()
    {
        return null;
    }

    public void Draw(ZenviNor.Rectangle bounds, IRegionFiller context)
    {
        var pageRenderer = new PixelBuffer6(this.dxwl.__n18bb25ccec122b23cebc0db1());
        var content = this.dxwl.CreateRenderer(pageRenderer, bounds);
        TileWriter2.WriteTiles(pageRenderer.__n18bb25ccec122b23cebc0db1(), content, (IContentSource)null);
        // Paths are drawn after the page content, so the overlay lands on top of it.
        this.DrawPaths(pageRenderer, bounds);

        // The caller's filler receives the buffer only once both layers are in it.
        pageRenderer.Draw(bounds, context);
    }

    private void DrawPaths(PixelBuffer6 pageRenderer, ZenviNor.Rectangle bounds)
    {
        var map = (PathSource)this.dxwl.elvd(typeof(PathSource));
        // Without a path source, the page content is output alone.
        if (map == null)
            return;

        var rendered = this.pixelCache.GetOrRender(map, this.dxwl.GetOwner().GetDpiX(), this.dxwl.GetOwner().GetDpiY());
        // The first filler applies the traced alpha mask at the cached bounds. The second filler
        // forwards to the page buffer.
        var contexts = new IRegionFiller[] { new AlphaMask(rendered.GetSecond(), rendered.GetFirst()), new OffsetRenderer((ILayoutWriter)pageRenderer) };
        var cache = new CompositeRenderer(contexts);
        var drawer = new RectangleDrawer(pageRenderer, cache);
        TileWriter2.WriteTiles(bounds, (IBoundsAware)drawer, (IContentSource)null);
    }

    private sealed class PixelCache
    {
        private byte[][] cachedPayloads;
        private byte[] cachedImage;
        private ZenviNor.Rectangle cachedBounds;

        public Pair5<ZenviNor.Rectangle, byte[]> GetOrRender(PathSource map, int filterMethod, int filterLevel)
        {
            // Payload bytes are compared element by element, so a new item array with identical
            // content still uses the cached image.
            if (!this.IsCached(map.GetItems()))
            {
                this.StoreItems(map.GetItems());

                var encodePNG = new BitmapTracer(map, filterMethod, filterLevel);
                this.cachedImage = encodePNG.Render(true);
                this.cachedBounds = encodePNG.GetClipBounds();
            }

            return new Pair5<ZenviNor.Rectangle, byte[]>(this.cachedBounds, this.cachedImage);
        }

        private bool IsCached(SerializableBlock[] imagePalette)
        {
            // The first call, when nothing is cached yet, and any change in the item count both
            // force a re-trace.
            if (this.cachedPayloads == null || this.cachedPayloads.Length != imagePalette.Length)
                return false;

            for (var i = 0; i < imagePalette.Length; i++)
            {
                var color = imagePalette[i].GetPayloadBytes();
                var color2 = this.cachedPayloads[i];
                if (color.Length != color2.Length)
                    return false;

                for (var j = 0; j < color.Length; j++)
                {
                    if (color[j] != color2[j])
                        return false;
                }
            }

            return true;
        }

        private void StoreItems(SerializableBlock[] imagePalette)
        {
            this.cachedPayloads = new byte[imagePalette.Length][];
            for (var i = 0; i < imagePalette.Length; i++)
            {
                var color = imagePalette[i];
                this.cachedPayloads[i] = color.GetPayloadBytes();
            }
        }
    }
}
