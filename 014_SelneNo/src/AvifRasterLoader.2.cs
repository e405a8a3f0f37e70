/*
 * Supplies ARGB32 pixels from an AVIF image to partial pixel consumers; raw-data loading is not
 * supported. LoadImageData seeks the stream to the stored data position and sets an empty
 * ContextStack2 container on the image. It then builds a bit reader, a bit stream reader, a block
 * decoder and an AvifImageDecoder over that stream, and replaces the container with the decoder's
 * result. AvifPixelReader clips a requested rectangle to the image and copies its rows out of the
 * current container entry's pixel array. PartialPixelLoader checks a pixel-count limit, reads a
 * region through AvifPixelReader and hands it to an IPartialArgb32PixelLoader.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Avif;
using Rectangle = SelneNo.Rectangle;

internal sealed class AvifRasterLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    #region Fields

    private readonly StreamContainer streamContainer;
    /// <summary>
    /// Stream offset where the encoded image data starts; LoadImageData seeks here before any
    /// decoder is built.
    /// </summary>
    private readonly long dataPosition;
    private readonly LoadOptions loadOptions;
    private readonly RawDataSettings rawDataSettings;
    private readonly AvifImage image;
    #endregion

    #region Constructors

    public AvifRasterLoader(AvifImage image, LoadOptions loadOptions, StreamContainer streamContainer, long dataPosition)
    {
        this.image = image;
        this.loadOptions = loadOptions;
        this.streamContainer = streamContainer;
        this.dataPosition = dataPosition;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Always false, in line with LoadRawData, which throws NotSupportedException.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get { return false; }
    }

    public RawDataSettings RawDataSettings
    {
        get { return this.rawDataSettings; }
    }
    #endregion

    #region Methods

    public void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", new object[] {this, rectangle, loader});
    }

    private void LoadImageData(Stream stream, AvifImage avifImage)
    {
        // The readers built below start from the stream's current position, so it has to be reset
        // to the data start first.
        stream.Position = this.dataPosition;
        // The image holds an empty ContextStack2 while decoding runs; the decoder's result
        // replaces it at the end of this method.
        avifImage.SetImageContainer(new ContextStack2());

        // The same bitReader instance is passed to the stream reader, the block decoder and the
        // image decoder.
        var bitReader = new BitReader4(stream, 4);
        var bitStreamReader = new BitStreamReader(bitReader);
        var blockDecoder = new BlockDecoder2(avifImage, bitReader, bitStreamReader);
        var decoder = new AvifImageDecoder(avifImage, bitReader, bitStreamReader, blockDecoder);
        avifImage.SetImageContainer(decoder.Decode());
    }
    #endregion

    private class RegionLoaderBase : StateHolder2
    {
        #region Fields

        protected readonly AvifRasterLoader rasterLoader;
        #endregion

        #region Constructor

        protected RegionLoaderBase(AvifRasterLoader loader)
        {
            rasterLoader = loader;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads from the owning loader's image, so its container must already hold decoded pixels.
        /// </summary>
        protected int[] ReadRegion(Rectangle rectangle)
        {
            return AvifRasterLoader.AvifPixelReader.ReadPixels(this.rasterLoader.image, rectangle);
        }
        #endregion
    }

    internal sealed class AvifPixelReader
    {
        public AvifPixelReader()
        {
        }

        public static int[] ReadPixels(AvifImage avifImage, Rectangle rectangle)
        {
            return ReadClipped(avifImage, rectangle);
        }

        /// <summary>
        /// Trims the width or height where the rectangle runs past the right or bottom edge.
        /// Example: a 100x80 image and the rectangle (90,70,20,20) give a width of 100-90=10 and a
        /// height of 80-70=10, so (90,70,10,10) is copied. A negative X or Y is raised to 0 in the
        /// result after the size has been computed.
        /// </summary>
        private static int[] ReadClipped(AvifImage avifImage, Rectangle rectangle)
        {
            var actualWidth = rectangle.Width;
            var actualHeight = rectangle.Height;
            if ((rectangle.X + rectangle.Width) > avifImage.Width)
            {
                actualWidth = avifImage.Width - rectangle.X;
            }

            if ((rectangle.Y + rectangle.Height) > avifImage.Height)
            {
                actualHeight = avifImage.Height - rectangle.Y;
            }

            var actualRectangle = new Rectangle(Math.Max(0, rectangle.X), Math.Max(0, rectangle.Y), actualWidth, actualHeight);
            return CopyPixels(avifImage, actualRectangle);
        }

        private static int[] CopyPixels(AvifImage avifImage, Rectangle actualRectangle)
        {
            var loadedPixels = new int[actualRectangle.Width * actualRectangle.Height];
            // Column where each copied row starts; it is the same for every row.
            var targetIndex = actualRectangle.X;
            int index, loadedPixelIndex = 0;
            var pixels = avifImage.GetImageContainer().GetCurrentEntry().Pixels;
            for (index = 0; index < actualRectangle.Height; index++)
            {
                // Pixels are row-major: pixel (x, y) sits at x + Width*y. Example: in a 100-wide
                // image, the third row (index 2) of a region at (10,5) starts at 10 + 100*(2+5) =
                // 710.
                var sourceIndex = targetIndex + (avifImage.Width * (index + actualRectangle.Y));
                // Each row is copied as one block of Width pixels, packed end to end into
                // loadedPixels.
                Array.Copy(pixels, sourceIndex, loadedPixels, loadedPixelIndex, actualRectangle.Width);
                loadedPixelIndex += actualRectangle.Width;
            }

            return loadedPixels;
        }
    }

    private sealed class PartialPixelLoader : AvifRasterLoader.RegionLoaderBase, IRectangleStatistics, IPixelSource, IDisposableRaster
    {
        #region Fields
        private readonly IPartialArgb32PixelLoader partialLoader;
        #endregion
        #region Constructors

        public PartialPixelLoader(AvifRasterLoader loader, IPartialArgb32PixelLoader partialLoader) : base(loader)
        {
            this.partialLoader = partialLoader;
        }
        #endregion

        #region Methods
        /// <summary>
        /// A limit of zero or less means no limit. Example: with a limit of 1,000,000, a 2000x1000
        /// region (2,000,000 pixels) throws OutOfMemoryException before any pixels are read.
        /// </summary>
        public void ProcessRegion(Rectangle rectangle)
        {
            var pixelCount = rectangle.Width * rectangle.Height;
            if (MemoryLimit.GetMaxPixelCount() > 0 && pixelCount > MemoryLimit.GetMaxPixelCount())
            {
                throw new OutOfMemoryException();
            }
            var loadedData = ReadRegion(rectangle);
            // Hands over the region, its pixels, its Location and a point built from the region's
            // Right and Bottom.
            this.partialLoader.Process(rectangle, loadedData, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        /// <summary>
        /// Sizes are computed through SizeCalculator in int-pixel units: the whole region here, one
        /// row as the offset below, and a single pixel as the total.
        /// </summary>
        public ulong GetRectangleSize(Rectangle rectangle)
        {
            return SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
        }

        public ulong GetRectangleOffset(Rectangle rectangle)
        {
            return SizeCalculator.SizeOf<int>(rectangle.Width);
        }

        public ulong GetTotalSize()
        {
            return SizeCalculator.SizeOf<int>(1);
        }
        #endregion
    }


}
