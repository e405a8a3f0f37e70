internal abstract partial class RegionPixelLoaderBase : Aspose.PSD.DisposableObject, Aspose.PSD.IPartialArgb32PixelLoader {
    private readonly Aspose.PSD.RasterImage image;
    private readonly Aspose.PSD.Rectangle bounds;
    /// <summary>
    /// Holds chunks until the last one arrives; it is disposed and set to null once they have been
    /// processed and saved.
    /// </summary>
    private HistoryBuffer<int> cache;
    /// <summary>
    /// Subclasses get the regions through a getter delegate rather than as a ready list.
    /// </summary>
    protected abstract void ProcessRegion(PropertyGetter<System.Collections.Generic.IEnumerable<RegionItem>> regions);
    protected RegionPixelLoaderBase(Aspose.PSD.RasterImage image, Aspose.PSD.Rectangle bounds) {
        this.image = image;
        this.bounds = bounds;
    }
    /// <summary>
    /// If a chunk covers the whole bounds, or caching isn't required, it is processed and saved at
    /// once. Otherwise it is cached, and only the chunk ending at the bottom-right corner of the
    /// bounds triggers processing of all cached chunks, then completion, then saving them.
    /// </summary>
    public void Process(Aspose.PSD.Rectangle pixelsRectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end) {
        RegionPixelLoaderBase.RegionState state = new RegionPixelLoaderBase.RegionState();
        state.pixels = pixels;
        state.area = pixelsRectangle;
        // A chunk is last when its right and bottom edges match the bounds: with bounds
        // 0,0,100,100, a chunk at x 0, y 80, width 100 and height 20 is last.
        bool isLast = state.area.Right == bounds.Right && state.area.Bottom == bounds.Bottom;
        if (state.area == bounds || !RequiresCaching()) {
            PropertyGetter<System.Collections.Generic.IEnumerable<RegionItem>> getter = new PropertyGetter<System.Collections.Generic.IEnumerable<RegionItem>>(state.GetRegions);
            ProcessRegion(getter);
            // Completion runs after the last chunk is processed and before it is saved.
            if (isLast) {
                CompleteProcessing();
            }
            // Writes this chunk's pixels, as ProcessRegion left them, back to the image at the
            // chunk's area.
            if (!IsSavingSkipped()) {
                image.SaveArgb32Pixels(state.area, state.pixels);
            }
            return;
        }
        // Cached chunks are not saved here; they wait for the last chunk.
        this.CacheRegion(state.area, state.pixels);
        if (isLast) {
            // All cached chunks are handed to ProcessRegion in a single call.
            ProcessRegion(new PropertyGetter<System.Collections.Generic.IEnumerable<RegionItem>>(GetCachedRegions));
            CompleteProcessing();
            if (!IsSavingSkipped()) {
                foreach (PixelChunk<int> chunk in cache.GetChunks(true)) {
                    image.SaveArgb32Pixels(chunk.Area, chunk.Pixels);
                }
            }
            // Nulling the cache after disposing it lets ReleaseManagedResources skip it, so it is
            // not disposed a second time.
            cache.Dispose();
            cache = null;
        }
    }
    protected override void ReleaseManagedResources() {
        // The cache is already null after a final chunk has been handled, hence the check.
        if (cache != null) {
            cache.Dispose();
        }
        base.ReleaseManagedResources();
    }
    private sealed partial class RegionState {
        public int[] pixels;
        public Aspose.PSD.Rectangle area;
        public RegionState() {
        }
    }
    private static class RegionCacheHolder {
        /// <summary>
        /// Static slot for a shared converter from pixel chunks to region items.
        /// </summary>
        public static Converter2<PixelChunk<int>, RegionItem> SourceCache;
    }
}
