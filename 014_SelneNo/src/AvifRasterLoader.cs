using SelneNo;
using SelneNo.FileFormats.Avif;
using System;
using System.IO;

/// <summary>
/// Supplies ARGB pixels of an AVIF image from its decoded pixel array. Raw data is never offered.
/// </summary>
internal sealed class AvifRasterLoader : SelneNo.DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly StreamContainer streamContainer;
    private readonly long dataOffset;
    private readonly long dataLength;
    private readonly LoadOptions loadOptions;
    private readonly RawDataSettings rawDataSettings;
    private readonly AvifImage parrent;

    public AvifRasterLoader(AvifImage parrent, LoadOptions loadOptions, StreamContainer sc, long offset, long length)
    {
        this.parrent = parrent;
        this.loadOptions = loadOptions;
        this.streamContainer = sc;
        this.dataLength = length;
        this.dataOffset = offset;
    }

    /// <summary>
    /// Gets a value indicating whether raw data available.
    /// </summary>
    public bool IsRawDataAvailable
    {
        // Always false, and LoadRawData always throws NotSupportedException.
        get { return false; }
    }

    public SelneNo.RawDataSettings RawDataSettings
    {
        get { return this.rawDataSettings; }
    }

    /// <summary>
    /// Loads raw data of the specified area in the image.
    /// </summary>
    /// <param name="area">The source area of the image to read raw data from.</param>
    /// <param name="settings">The raw data settings.</param>
    /// <param name="loader">The loader.</param>
    /// <exception cref="NotSupportedException">Raw data is not available or incompatible.</exception>
    public void LoadRawData(Rectangle area, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Loads all pixels of the specified area in the image.
    /// </summary>
    /// <param name="area">The source area of the image to read pixels from.</param>
    /// <param name="loader">A block of 32-bit ARGB values of the pixels to be populated.</param>
    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        object[] args = new object[] { this, area, loader };
        BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        Stream resource = Resources.OpenResource();
        invoker.cxyk(resource, "XYVdk1,CVL", args);
    }

    private void LoadImage(System.IO.Stream stream, AvifImage parrent, long offset)
    {
        // The position is set before decoding. The image info is reset to an empty context before
        // the sequence is built, and the built sequence then replaces it.
        stream.Position = offset;
        parrent.SetImageInfo(new DocumentContext());
        var reader = new BitStreamReader(stream, 4);
        var bitReader = new BitStreamReader3(reader);
        var context = new CodecContext(parrent, reader, bitReader);
        var builder = new AvifSequenceBuilder(parrent, reader, bitReader, context);
        parrent.SetImageInfo(builder.BuildSequence());
    }

    private void CompositeAlphaPlane(System.IO.Stream stream)
    {
        var alphaImage = new AvifImage();
        alphaImage.SetStoredWidth(this.parrent.Width);
        alphaImage.SetStoredHeight(this.parrent.Height);

        // The alpha plane is decoded into a separate image with the parent's size, starting at the
        // position given by dataLength.
        this.LoadImage(stream, alphaImage, this.dataLength);

        //merge alpha channel into base AvifImage
        int[] mainData = this.parrent.GetImageInfo().GetCurrentSection().abyb;
        int[] alphaData = alphaImage.GetImageInfo().GetCurrentSection().abyb;

        // Both planes must have exactly the same pixel count, because they are merged index by
        // index.
        if (mainData.Length != alphaData.Length)
        {
            throw new InvalidDataException(StringDecoder.DecodeString(312609314));
        }

        for (var i = 0; i < mainData.Length; i++)
        {
            // Keeps the low 24 colour bits of the main pixel and takes the low 8 bits of the alpha
            // pixel as the alpha byte. Main 0xFF112233 with alpha sample 0x80 gives 0x80112233.
            mainData[i] = (mainData[i] & 0xffffff) | (((alphaData[i]) & 0xff) << 24);
        }
    }

    internal sealed class RegionPixelReader
    {
        public static int[] ReadRegion(AvifImage parrent, Rectangle area)
        {
            return ClampRegion(parrent, area);
        }

        private static int[] ClampRegion(AvifImage parrent, Rectangle area)
        {
            var width = area.Width;
            var height = area.Height;

            // Trims the width to the right edge. With a parent width of 100, X 90 and width 20,
            // the width becomes 10.
            if (area.X + area.Width > parrent.Width)
            {
                width = parrent.Width - area.X;
            }

            if (area.Y + area.Height > parrent.Height)
            {
                height = parrent.Height - area.Y;
            }

            var normalizedArea = new Rectangle(
                Math.Max(0, area.X),
                Math.Max(0, area.Y),
                width,
                height
            );

            return CopyRegion(parrent, normalizedArea);
        }

        private static int[] CopyRegion(AvifImage parrent, Rectangle area)
        {
            int index;
            int sourceIndex;

            // Rows are copied one at a time, and source rows are parent.Width apart. With width
            // 100 and area origin (10,2), the first source index is 210.
            var data = new int[area.Width * area.Height];

            var sourceStart = area.X;
            sourceIndex = 0;
            int[] sourceData = parrent.GetImageInfo().GetCurrentSection().abyb;

            for (index = 0; index < area.Height; index++)
            {
                var srcIndex = sourceStart + parrent.Width * (index + area.Y);
                Array.Copy(sourceData, srcIndex, data, sourceIndex, area.Width);
                sourceIndex += area.Width;
            }

            return data;
        }
    }

    private class PixelLoaderBase : MemoryManagedItem
    {
        protected readonly AvifRasterLoader loader;

        protected PixelLoaderBase(AvifRasterLoader loader)
        {
            this.loader = loader;
        }

        protected int[] GetPixelRegion(Rectangle area)
        {
            return AvifRasterLoader.RegionPixelReader.ReadRegion(loader.parrent, area);
        }
    }
    private sealed class PartialPixelLoader : PixelLoaderBase, IPixelRowSink, IRegionInvalidator, IPixelSource
    {
        private readonly IPartialArgb32PixelLoader pixelLoader;

        public PartialPixelLoader(AvifRasterLoader parrent, IPartialArgb32PixelLoader pixelLoader)
            : base(parrent)
        {
            this.pixelLoader = pixelLoader;
        }
        public void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
        {
            var processPixelsRegionSize = rectangle.Width * rectangle.Height;

            // A limit of zero or less means no limit. An oversize region throws before any pixel
            // buffer is allocated.
            if (BitmapAllocator.GetMaxPixelCount() > 0)
            {
                if (processPixelsRegionSize > BitmapAllocator.GetMaxPixelCount())
                {
                    throw new OutOfMemoryException();
                }
            }

            var data = this.GetPixelRegion(rectangle);

            // The end point is Right and Bottom, one past the last column and row.
            this.pixelLoader.Process(rectangle, data, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }
        /// <summary>
        /// Estimates are counted in int pixels: the whole area, one row, and a single pixel.
        /// </summary>
        public ulong GetMemoryEstimate(Rectangle rectangle)
        {
            return SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
        }
        public ulong GetRowMemoryEstimate(Rectangle rectangle)
        {
            return SizeCalculator.SizeOf<int>(rectangle.Width);
        }
        public ulong GetElementMemoryEstimate()
        {
            const int lineCount = 1;
            return SizeCalculator.SizeOf<int>(lineCount);
        }
    }
}
