/*
 * Loads a rectangle of a tiff image as 32-bit pixels and hands them to a partial pixel loader.
 * Construction finds the strip holding the region's top row and builds a codec reader for the
 * bounds. Process decodes the whole rectangle once, then a tile processor walks it while a nested
 * copier cuts out each sub-rectangle for the loader. Byte counts are reported at 16 bytes per
 * pixel.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
///     Loads a region of a tiff image and passes its pixels to a partial loader
/// </summary>
internal class TiffRegionLoader : IPixelRowSink, IRegionInvalidator, IPixelSource
{
    protected readonly IPartialArgb32PixelLoader PartialLoader;

    protected readonly TileReader regionReader;

    private readonly LoadOptions loadOptions;

    private BufferPool2 memoryManager;

    public TiffRegionLoader(TiffTiledLoader image, TiffStreamReader reader, IPartialArgb32PixelLoader loader, Rectangle bounds)
    {
        this.PartialLoader = loader;
        int rowsPerStrip = image.GetRowsPerStrip();
        TiffStripDecoder decoder = new TiffStripDecoder(reader, image.Options, image.Height, image.Offsets, image.ByteCounts, rowsPerStrip);
        // The strip holding the region's top row is the cursor's starting strip.
        int strip = decoder.SeekStripForValue(bounds.Y);
        // The cursor is told whether the photometric interpretation is anything other than
        // MinIsBlack.
        ChangeCursor cursor = new ScanlineFiller(bounds, image.Width, strip, image.Options.Photometric != TiffPhotometrics.MinIsBlack);
        this.loadOptions = image.GetLoadOptions();
        this.regionReader = TiffCodecFactory2.CreateCodec(image, decoder, bounds, cursor);
    }

    public BufferPool2 MemoryMgr
    {
        get
        {
            return this.memoryManager;
        }

        set
        {
            this.memoryManager = value;
        }
    }

    public virtual void Process(Rectangle rectangle)
    {
        // All pixels of the rectangle are decoded up front; the processor then calls the copier
        // for sub-rectangles and reports progress through the load options.
        PartialPixelCopier copier = new PartialPixelCopier(this.regionReader.LoadPixels(rectangle), this.PartialLoader, rectangle);
        TileProcessor.Process(rectangle, copier, (IProgressSource2)this.loadOptions);
    }

    public ulong GetRegionByteCount(Rectangle rectangle)
    {
        // Values are widened to long before multiplying, so a 100 by 50 rectangle reports 100 * 16
        // * 50 = 80,000 bytes.
        return (ulong)(rectangle.Height * (long)this.GetRowByteCount(rectangle));
    }

    public ulong GetRowByteCount(Rectangle rectangle)
    {
        return (ulong)(rectangle.Width * (long)this.GetPixelByteCount());
    }

    public ulong GetPixelByteCount()
    {
        return 16ul;
    }

    private sealed class PartialPixelCopier : IRegionInvalidator
    {
        private readonly IPartialArgb32PixelLoader _target;
        private readonly int[] _pixels;
        private readonly Rectangle _boundsRect;

        public PartialPixelCopier(int[] pixels, IPartialArgb32PixelLoader target, Rectangle boundsRect)
        {
            this._target = target;
            this._pixels = pixels;
            this._boundsRect = boundsRect;
        }

        public void Process(Rectangle rectangle)
        {
            // When the request equals the decoded region, the buffer is passed on without copying.
            if (rectangle == this._boundsRect)
            {
                // process whole image
                this._target.Process(rectangle, this._pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
                return; 
            }

            // copying pixels
            int width = rectangle.Width, destLength = width*rectangle.Height;
            int[] dest = new int[destLength];
            int currentRow = rectangle.Top - this._boundsRect.Top, theImageWidth = this._boundsRect.Width;
            // Full-width rows are contiguous, so a single copy from the first requested row is
            // enough.
            if (rectangle.Left == this._boundsRect.Left && rectangle.Right == this._boundsRect.Right)
            {
                int offset = currentRow * theImageWidth;
                Array.Copy(this._pixels, offset, dest, 0, destLength);
            }
            else
            {
                int offset = rectangle.Left - this._boundsRect.Left;
                for (int i = 0; i < rectangle.Height; ++i)
                {
                    // With bounds at left 10, top 0 and width 100, and a request at left 30 and
                    // top 2, the first row starts at 2 * 100 + 20 = 220.
                    int sourceStart = currentRow++ * theImageWidth + offset;
                    Array.Copy(this._pixels, sourceStart, dest, i * width, width);
                }
            }

            this._target.Process(rectangle, dest, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }
    }
}
