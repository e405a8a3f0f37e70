/*
 * Renders a pixel buffer through a raster canvas in tiles and copies drawn regions back into that
 * buffer. Render hands the buffer bounds, a SolidPixelWriter and the canvas to TileWriter2.
 * RegionWriter instead asks the canvas to draw a rectangle into a PixelCopier, which works on the
 * buffer's row-major pixel array. The writers share the surface's canvas, buffer and cache node.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using PointClass = ZenviNor.Point;
using RectangleClass = ZenviNor.Rectangle;
internal sealed partial class RasterSurface : DisposableObject, IDataHolder {
    private readonly RasterCanvas canvas;
    private readonly PixelBuffer8<int> buffer;
    private CacheNode cacheNode;
    public CacheNode GetData() {
        return cacheNode;
    }
    public void SetData(CacheNode value) {
        cacheNode = value;
    }
    private RectangleClass GetBufferBounds() {
        return buffer.GetBounds();
    }
    public void Render(RasterSurface.PixelWriteCallback callback) {
        // The cache node is read when Render runs, so a later SetData does not reach the writer
        // created here.
        TileWriter2.WriteTiles(GetBufferBounds(), (IBoundsAware)new RasterSurface.SolidPixelWriter(canvas, buffer, callback, GetData()), (IContentSource)canvas);
    }
    protected override void ReleaseManagedResources() {
        buffer.Dispose();
        base.ReleaseManagedResources();
    }
    private sealed partial class SolidPixelWriter : RasterSurface.RasterSurfaceBase {
        private readonly PixelBuffer8<int> buffer;
        private readonly RasterSurface.PixelWriteCallback callback;
        public SolidPixelWriter(RasterCanvas canvas, PixelBuffer8<int> buffer, RasterSurface.PixelWriteCallback callback, CacheNode cacheNode) : base(canvas, cacheNode) {
            this.buffer = buffer;
            this.callback = callback;
        }
        public override ulong MeasureArea() {
            return 4ul;
        }
    }
    private sealed class RegionWriter : RasterSurface.RasterSurfaceBase {
        private readonly RasterSurface.PixelCopier copier;
        public RegionWriter(RasterCanvas canvas, PixelBuffer8<int> buffer, CacheNode cacheNode) : base(canvas, cacheNode) {
            copier = new RasterSurface.PixelCopier(buffer);
        }
        public override void SetBounds(RectangleClass bounds) {
            canvas.Draw(bounds, copier);
        }
        public override ulong MeasureArea() {
            return 4ul;
        }
    }
    private abstract class RasterSurfaceBase : IBoundsMeasurable, IBoundsAware, IDataHolder {
        protected readonly RasterCanvas canvas;
        private readonly CacheNode cacheNode;
        public abstract void SetBounds(RectangleClass bounds);
        public abstract ulong MeasureArea();
        protected RasterSurfaceBase(RasterCanvas canvas, CacheNode cacheNode) {
            this.canvas = canvas;
            this.cacheNode = cacheNode;
        }
        public CacheNode GetData() {
            return cacheNode;
        }
        public void SetData(CacheNode value) {
            // The cache node is fixed at construction, so any call to this method throws
            // NotSupportedException.
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923700976));
        }
        /// <summary>
        /// The result is Height times MeasureHeight, which is Height × Width × MeasureArea. A
        /// rectangle 10 wide and 3 high with an area value of 4 gives 3 × 40 = 120.
        /// </summary>
        public ulong MeasureWidth(RectangleClass bounds) {
            long height = bounds.Height;
            long result = height * (long)MeasureHeight(bounds);
            return (ulong)result;
        }
        public ulong MeasureHeight(RectangleClass bounds) {
            long width = bounds.Width;
            long result = width * (long)MeasureArea();
            return (ulong)result;
        }
    }
    private sealed class PixelCopier : IRegionFiller {
        private readonly PixelBuffer8<int> buffer;
        public PixelCopier(PixelBuffer8<int> buffer) {
            this.buffer = buffer;
        }
        public void FillRegion(RectangleClass region, int[] pixels, PointClass regionStart, PointClass regionEnd) {
            RectangleClass bounds = buffer.GetBounds();
            // This is the row-major index of the region's top-left pixel. With the buffer at left
            // 0, top 0 and width 100, a region at left 10, top 5 gives 5 × 100 + 10 = 510.
            int offset = (region.Top - bounds.Top) * bounds.Width + region.Left - bounds.Left;
            // When the region spans the full buffer width, its rows sit next to each other in the
            // array, so one copy of pixels.Length values covers it.
            if (region.Width == bounds.Width) {
                MemoryUtility.CopyList<int>((IList<int>)pixels, 0L, buffer.GetPixels(), (long)offset, (long)pixels.Length);
                return;
            }
            int targetIndex = 0;
            // Otherwise each row copies region.Width values, moving the pixels index by
            // region.Width and the buffer offset by one full buffer row. In the example above, the
            // rows start at 510, 610 and 710.
            for (int row = 0; row < region.Height; row++) {
                MemoryUtility.CopyList<int>((IList<int>)pixels, (long)targetIndex, buffer.GetPixels(), (long)offset, (long)region.Width);
                targetIndex += region.Width;
                offset += bounds.Width;
            }
        }
    }
    public delegate void PixelWriteCallback(RectangleClass bounds, int[] pixels);
}
