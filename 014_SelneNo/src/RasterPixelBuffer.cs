/*
 * Holds a buffered list of ARGB pixels covering a rectangle of a raster image. ProcessPixels
 * passes the buffer's rectangle, plus a callback source wrapping the image, buffer, handler and
 * memory manager, to TileProcessor.Process. PartialPixelReader fills the shared buffer by asking
 * the image for partial ARGB pixels. It routes each block through PartialArgbLoader, which copies
 * the block to its matching place in the buffer. Disposing releases the pixel buffer.
 */
using System;
using SelneNo;

internal sealed class RasterPixelBuffer : DisposableObject, IPixelSource
{
    /// <summary>
    /// The memory manager set here when ProcessPixels runs is the one handed to the callback
    /// source.
    /// </summary>
    public BufferPool2 MemoryMgr { get; set; }

    private readonly RasterImage sourceImage;
    private readonly BufferedList<int> pixelBuffer;

    private Rectangle GetBufferRectangle()
    {
        return this.pixelBuffer.BufferRect;
    }

    public void ProcessPixels(PixelBlockHandler handler)
    {
        TileProcessor.Process(GetBufferRectangle(), new CallbackRasterSource(sourceImage, pixelBuffer, handler, MemoryMgr), sourceImage);
    }

    protected override void ReleaseManagedResources()
    {
        // The buffer is disposed before the base class releases its own resources.
        pixelBuffer.Dispose();

        base.ReleaseManagedResources();
    }


    #region Nested Class: Pixel Loader

    private sealed class PartialArgbLoader : IPartialArgb32PixelLoader
    {
        private readonly BufferedList<int> buffer;

        public PartialArgbLoader(BufferedList<int> buffer)
        {
            this.buffer = buffer;
        }

        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            Rectangle bufferRectangle = this.buffer.BufferRect;
            // Gives the block's top-left position in the row-major buffer. With the buffer at left
            // 10, top 20, width 100 and a block at left 30, top 25, it is 5*100 + 30 - 10 = 520.
            int offset = ((pixelsRectangle.Top - bufferRectangle.Top) * bufferRectangle.Width + pixelsRectangle.Left) - bufferRectangle.Left;
            // When the block is as wide as the buffer, its rows are contiguous there, so one copy
            // moves all the pixels.
            if (pixelsRectangle.Width == bufferRectangle.Width)
            {
                ArrayUtils.CopyElements(pixels, 0L, this.buffer.GetInnerList(), offset, pixels.Length);
            }
            else
            {
                int sourceIndex = 0;
                // Otherwise rows are copied one at a time, advancing the source by the block width
                // and the destination by the buffer width.
                for (int index = 0; index < pixelsRectangle.Height; ++index)
                {
                    ArrayUtils.CopyElements(pixels, sourceIndex, this.buffer.GetInnerList(), offset, pixelsRectangle.Width);
                    sourceIndex += pixelsRectangle.Width;
                    offset += bufferRectangle.Width;
                }
            }
        }
    }

    #endregion

    #region Nested Class: Load-All

    private abstract class RasterSourceBase : IPixelRowSink, IRegionInvalidator, IPixelSource
    {
        protected readonly RasterImage image;
        private readonly BufferPool2 memoryManager;

        protected RasterSourceBase(RasterImage image, BufferPool2 memoryManager)
        {
            this.image = image;
            this.memoryManager = memoryManager;
        }

        public BufferPool2 MemoryMgr
        {
            get => this.memoryManager;
            // The memory manager is fixed at construction, and assigning it throws
            // NotSupportedException.
            set => throw new NotSupportedException(StringDecoder.DecodeString(312529695));
        }

        public ulong GetBufferSize(Rectangle area)
        {
           // Computed in 64-bit so large areas don't overflow int; a 50000 by 50000 area at 4
           // bytes per pixel is 10,000,000,000 bytes.
           return (ulong) ((long) area.Height * (long) this.GetStride(area));
        }


        public ulong GetStride(Rectangle area)
        {
            return (ulong)((long) area.Width * (long) this.GetBytesPerPixel());
        }

        public abstract ulong GetBytesPerPixel();

        public abstract void ProcessRegion(Rectangle area);
    }

    private sealed class CallbackRasterSource : RasterSourceBase
    {
        private readonly BufferedList<int> buffer;
        private readonly PixelBlockHandler handler;

        public CallbackRasterSource(RasterImage image, BufferedList<int> buffer, PixelBlockHandler handler, BufferPool2 memoryManager) : base(image, memoryManager)
        {
            this.buffer = buffer;
            this.handler = handler;
        }

        public override ulong GetBytesPerPixel()
        {
            // Pixels are 32-bit ARGB values, four bytes each.
            return (ulong) 4;
        }
    }

    private sealed class PartialPixelReader : RasterSourceBase
    {
        private readonly PartialArgbLoader loader;

        public PartialPixelReader(RasterImage image, BufferedList<int> buffer, BufferPool2 memoryManager) : base(image, memoryManager)
        {
            loader = new PartialArgbLoader(buffer);
        }

        public override void ProcessRegion(Rectangle area)
        {
            // The image delivers the area's pixels in blocks, and the loader writes each block
            // into the shared buffer.
            image.LoadPartialArgb32Pixels(area, loader);
        }

        public override ulong GetBytesPerPixel()
        {
            return (ulong) 4;
        }
    }

    #endregion

    public delegate void PixelBlockHandler(Rectangle area, int[] pixels);
}
