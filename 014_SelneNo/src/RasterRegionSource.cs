/*
 * Wraps a raster image and an integer pixel buffer. ReadRegion passes the buffer's bounds to
 * RectangleTiler together with a DelegateRegionSource that carries the image, the buffer, the
 * caller's processor and the cache tracker. The region sources report four bytes per pixel, and
 * RegionSourceBase derives row and rectangle sizes from that. ArgbPixelLoader copies each loaded
 * ARGB block into the buffer at its position. Disposing releases the buffer before the base
 * cleanup.
 */
using SelneNo;

internal sealed partial class RasterRegionSource : DisposableObject, IDisposableRaster {
    private readonly RasterImage image;
    private readonly RasterBuffer2<int> buffer;
    private MemoryTracker memoryTracker;
    /// <summary>
    /// Covers the whole image, using its Bounds and the value that image.dobu() returns.
    /// </summary>
    public RasterRegionSource(RasterImage image) : this(image, image.Bounds, image.dobu()) {
    }
    public MemoryTracker GetCache() {
        return memoryTracker;
    }
    public void SetCache(MemoryTracker tracker) {
        memoryTracker = tracker;
    }
    private Rectangle GetBufferBounds() {
        return buffer.GetBounds();
    }
    public void ReadRegion(RegionProcessor processor) {
        RectangleTiler.ProcessRegion(GetBufferBounds(), new DelegateRegionSource(image, buffer, processor, GetCache()), image);
    }
    protected override void ReleaseManagedResources() {
        buffer.Dispose();
        base.ReleaseManagedResources();
    }
    private sealed class PartialArgbRegionSource : RegionSourceBase {
        private readonly ArgbPixelLoader loader;
        public PartialArgbRegionSource(RasterImage image, RasterBuffer2<int> buffer, MemoryTracker tracker) : base(image, tracker) {
            loader = new ArgbPixelLoader(buffer);
        }
        public override void LoadRegion(Rectangle region) {
            image.LoadPartialArgb32Pixels(region, loader);
        }
        public override ulong GetTotalSize() {
            return 4uL;
        }
    }
    private sealed partial class DelegateRegionSource : RegionSourceBase {
        private readonly RasterBuffer2<int> buffer;
        private readonly RegionProcessor processor;
        public DelegateRegionSource(RasterImage image, RasterBuffer2<int> buffer, RegionProcessor processor, MemoryTracker tracker) : base(image, tracker) {
            this.buffer = buffer;
            this.processor = processor;
        }
        public override ulong GetTotalSize() {
            return 4uL;
        }
    }
    private sealed class ArgbPixelLoader : IPartialArgb32PixelLoader {
        private readonly RasterBuffer2<int> buffer;
        public ArgbPixelLoader(RasterBuffer2<int> buffer) {
            this.buffer = buffer;
        }
        /// <summary>
        /// The target offset is the block's position relative to the buffer: with buffer bounds at
        /// (10, 20), width 100, and a block at (15, 22), the copy starts at 2 * 100 + 5 = 205. A
        /// block as wide as the buffer has contiguous rows, so a single copy moves all of it.
        /// Otherwise each row is copied separately, with rectangle.Width as the source stride and
        /// bounds.Width as the target stride.
        /// </summary>
        public void Process(Rectangle rectangle, int[] pixels, Point start, Point end) {
            Rectangle bounds = buffer.GetBounds();
            int targetOffset = (rectangle.Top - bounds.Top) * bounds.Width + rectangle.Left - bounds.Left;
            if (rectangle.Width == bounds.Width) {
                ArrayCopier.CopyList(pixels, 0L, buffer.GetItems(), targetOffset, pixels.Length);
                return;
            }
            int sourceOffset = 0;
            for (int row = 0; row < rectangle.Height; row++) {
                ArrayCopier.CopyList(pixels, sourceOffset, buffer.GetItems(), targetOffset, rectangle.Width);
                sourceOffset += rectangle.Width;
                targetOffset += bounds.Width;
            }
        }
    }
    private abstract class RegionSourceBase : IRectangleStatistics, IPixelSource, IDisposableRaster {
        protected readonly RasterImage image;
        private readonly MemoryTracker memoryTracker;
        public abstract void LoadRegion(Rectangle region);
        public abstract ulong GetTotalSize();
        protected RegionSourceBase(RasterImage image, MemoryTracker tracker) {
            this.image = image;
            memoryTracker = tracker;
        }
        public MemoryTracker GetCache() {
            return memoryTracker;
        }
        public void SetCache(MemoryTracker tracker) {
            // The tracker is fixed at construction, so replacing it is refused.
            throw new System.NotSupportedException(StringTable.GetString(1522896696));
        }
        /// <summary>
        /// Height times row size: a 10 by 3 rectangle at 4 bytes per pixel gives 3 * 40 = 120.
        /// </summary>
        public ulong GetRectangleSize(Rectangle rectangle) {
            return (ulong)rectangle.Height * GetRectangleOffset(rectangle);
        }
        public ulong GetRectangleOffset(Rectangle rectangle) {
            return (ulong)rectangle.Width * GetTotalSize();
        }
    }
    /// <summary>
    /// Receives one region and its pixel values.
    /// </summary>
    public delegate void RegionProcessor(Rectangle region, int[] pixels);
}
