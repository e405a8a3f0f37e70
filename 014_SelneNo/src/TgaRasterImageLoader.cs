/*
 * Supplies TGA pixels to the raster pipeline as ARGB32 values only: raw data is never offered, and
 * LoadRawData throws NotSupportedException. Partial loads are handed to a bridge invoker together
 * with an opened resource stream, a key, and the arguments: this loader, the bounds and the pixel
 * sink. The nested reader reads a rectangle's ARGB32 pixels from the TGA image, passes them to the
 * sink, and reports buffer sizes for whole regions, single rows and one pixel.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tga;

internal sealed class TgaRasterImageLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly LoadOptions loadOptions;
    private readonly TgaImage tgaImage;
    private readonly RawDataSettings rawDataSettings;
    public TgaRasterImageLoader(TgaImage tgaImage, LoadOptions loadOptions)
    {
        this.tgaImage = tgaImage;
        this.loadOptions = loadOptions;
    }
    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            return rawDataSettings;
        }
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }
    public void LoadPartialArgb32Pixels(Rectangle bounds, IPartialArgb32PixelLoader pixels)
    {
        // Argument order is this loader, then the bounds, then the pixel sink.
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = bounds;
        arguments[2] = pixels;
        BridgeInvoker invoker = Resources.GetBridgeInvoker();
        Stream resource = Resources.OpenResource();
        string key = "UGk\"e1,CUM";
        invoker.Invoke(resource, key, arguments);
    }
    /// <summary>
    /// Keeps a reference to the owning loader so nested readers can reach its private TGA image.
    /// </summary>
    private class PixelRowReaderBase : MemoryManagedItem
    {
        protected readonly TgaRasterImageLoader owner;
        protected PixelRowReaderBase(TgaRasterImageLoader owner)
        {
            this.owner = owner;
        }
        protected int[] ReadArgb32Pixels(Rectangle rectangle)
        {
            return TgaPixelReader.ReadPixels(owner.tgaImage, rectangle);
        }
    }
    private sealed class PartialArgb32PixelReader : PixelRowReaderBase, IPixelRowSink, IRegionInvalidator, IPixelSource
    {
        private readonly IPartialArgb32PixelLoader pixelLoader;
        public PartialArgb32PixelReader(TgaRasterImageLoader owner, IPartialArgb32PixelLoader pixelLoader) : base(owner)
        {
            this.pixelLoader = pixelLoader;
        }

        public void ProcessRegion(Rectangle rectangle)
        {
            int length = rectangle.Width * rectangle.Height;
            // A limit of zero or less disables the check; with a limit of 1,000,000, a 1200 by
            // 1000 region (1,200,000 pixels) throws before any pixel is read.
            if (BitmapAllocator.GetMaxPixelCount() > 0)
            {
                if (length > BitmapAllocator.GetMaxPixelCount())
                {
                    throw new OutOfMemoryException();
                }
            }

            int[] buf = ReadArgb32Pixels(rectangle);
            pixelLoader.Process(rectangle, buf, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }
        public ulong GetRequiredBufferSize(Rectangle rectangle)
        {
            // Needs an int buffer with one ARGB32 value per pixel plus a byte buffer of
            // BytesPerPixel bytes per pixel; a 100 by 10 region at 3 bytes per pixel needs 1000
            // ints and 3000 bytes.
            ulong pixelsSize = SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);

            int bytesLength = owner.tgaImage.BytesPerPixel;
            ulong rawSize = SizeCalculator.SizeOf<byte>(rectangle.Width * rectangle.Height * bytesLength);
            return pixelsSize + rawSize;
        }
        public ulong GetRowBufferSize(Rectangle rectangle)
        {
            // Computes the same sum for a single row of the region's width.
            ulong pixelsSize = SizeCalculator.SizeOf<int>(rectangle.Width);

            int bytesLength = owner.tgaImage.BytesPerPixel;
            ulong rawSize = SizeCalculator.SizeOf<byte>(rectangle.Width * bytesLength);
            return pixelsSize + rawSize;
        }
        public ulong GetMinimumBufferSize()
        {
            // The smallest workable buffer is one pixel's int plus its raw bytes.
            int bytesLength = owner.tgaImage.BytesPerPixel;

            ulong pixelsSize = SizeCalculator.SizeOf<int>(1);

            ulong rawSize = SizeCalculator.SizeOf<byte>(bytesLength);
            return pixelsSize + rawSize;
        }
    }
}
