/*
 * Exposes a BMP raster as raw pixel bytes or as 32-bit ARGB pixels, one rectangle at a time. The
 * abstract BmpRasterImage describes the raw layout through RawDataSettings. Its nested readers
 * pull the bytes for one rectangle from the shared stream: they decode RLE8 or RLE4 runs, copy
 * block-compressed data as it is, or read uncompressed rows at offsets from CalculateRowLayout.
 * PartialRawLoader converts those bytes to the caller's format, and PartialArgb32Loader converts
 * them to ARGB through the subclass's ConvertToArgb32. Each applies the image's transparency mask
 * before passing the rectangle to the caller's loader, and both reach the image through GetImage,
 * so SetImage must come first.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal abstract class BmpRasterImage : global::RasterDataReader, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Cast to IProgressSource when LoadRawData hands a region to RectangleTiler.
    /// </summary>
    private readonly LoadOptions _loadOptions;
    /// <summary>
    /// Assigned only by SetImage; GetImage, LoadRawData and both transparency-mask steps read the
    /// image through it.
    /// </summary>
    private ImageHolder<BmpImage> _imageHolder;

    protected BmpRasterImage(BmpImageHeader header, StreamContainer streamContainer, IColorPalette colorPalette, LoadOptions loadOptions)
        : base(header, streamContainer, colorPalette)
    {
        _loadOptions = loadOptions;
    }

    /// <summary>
    /// Implemented by subclasses for their pixel layout: fills argb32PixelData, one int per pixel
    /// of the rectangle, from rawData laid out with stride bytes per row. PartialArgb32Loader calls
    /// it only for headers that report no compression.
    /// </summary>
    public abstract void ConvertToArgb32(int[] argb32PixelData, byte[] rawData, Rectangle rectangle, int stride);

    public BmpImage GetImage()
    {
        return _imageHolder.GetValue();
    }

    public void SetImage(BmpImage image)
    {
        _imageHolder = new ImageHolder<BmpImage>(image);
    }

    /// <summary>
    /// Built fresh on each read from the header: the palette, the row stride of the full image, and
    /// a pixel format picked from the bit depth. Any other bit depth, such as 0 or 12, falls to the
    /// default branch and throws NotSupportedException.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get
        {
            var settings = new RawDataSettings();
            var header = GetHeader();
            settings.ColorPalette = GetPalette();
            settings.LineSize = header.GetRowStride();
            int bitsPerPixel = header.GetBitsPerPixel();
            switch (bitsPerPixel)
            {
                case 1:
                    settings.PixelDataFormat = PixelDataFormat.RgbIndexed1Bpp;
                    break;
                case 2:
                    settings.PixelDataFormat = PixelDataFormat.RgbIndexed2Bpp;
                    break;
                case 4:
                    settings.PixelDataFormat = PixelDataFormat.RgbIndexed4Bpp;
                    break;
                case 8:
                    settings.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                    break;
                case 16:
                    // For 16 bits the variant is decided by the Bgr16PixelLoader subclass through
                    // GetIsRgb555.
                    settings.PixelDataFormat = (this as Bgr16PixelLoader).GetIsRgb555()
                        ? PixelDataFormat.Rgb16Bpp565
                        : PixelDataFormat.Rgb16Bpp555;
                    break;
                case 24:
                    settings.PixelDataFormat = PixelDataFormat.Rgb24Bpp;
                    break;
                case 32:
                    settings.PixelDataFormat = PixelDataFormat.Rgb32Bpp;
                    break;
                default:
                    throw new NotSupportedException(
                        StringTable.GetString(1523012183) + bitsPerPixel.ToString() + StringTable.GetString(1522903020));
            }

            return settings;
        }
    }

    public virtual bool IsRawDataAvailable
    {
        // Answers false whenever the header reports compression; subclasses may override it.
        get { return !GetHeader().IsCompressed(); }
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        BmpImage image = GetImage();
        // The loader gets the full image width so that GetLineSize can tell whole-row requests
        // from partial ones. It takes over the image's state before RectangleTiler.ProcessRegion
        // drives it over the requested region.
        var loader = new PartialRawLoader(this, rawDataSettings, rawDataLoader, image.Width);
        loader.State = image.GetState();
        RectangleTiler.ProcessRegion(rectangle, loader, (IProgressSource)_loadOptions);
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        // The work is done by a routine run by the shared script engine from the resource stream.
        // It receives this image, the rectangle and the pixel loader as arguments, and nothing is
        // returned.
        var arguments = new object[] { this, rectangle, pixelLoader };
        ScriptResourceLoader.GetSharedEngine().InvokeVoid(ScriptResourceLoader.GetResourceStream(), "#Jn9p`5Ta(", arguments);
    }

    /// <summary>
    /// Hook called by PartialRawLoader.ReadRawPixels with the freshly decoded bytes before format
    /// conversion; the base version ignores them.
    /// </summary>
    public virtual void OnRawDataRead(byte[] rawData)
    {
    }

    /// <summary>
    /// Shared base of both partial loaders: it keeps the owning image and turns a rectangle into
    /// the bytes stored for it. Its name hides the global RasterDataReader that the outer class
    /// derives from, which is why that base is written with global::.
    /// </summary>
    private class RasterDataReader : StateHolder2
    {
        protected readonly BmpRasterImage owner;

        protected RasterDataReader(BmpRasterImage owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Picks a path by the header's compression. RLE8 and RLE4 are decoded into a tightly
        /// packed buffer, any other reported compression is copied as block data, and uncompressed
        /// rows are read with the owner's row layout. RLE8 requires 8 bits per pixel and RLE4
        /// requires 4; any other depth throws NotSupportedException.
        /// </summary>
        protected byte[] ReadPixelBytes(Rectangle rectangle)
        {
            var bmpInfoHeader = owner.GetHeader();
            if (bmpInfoHeader.GetCompression() == BitmapCompression.Rle8)
            {
                if (bmpInfoHeader.GetBitsPerPixel() != 8)
                {
                    throw new NotSupportedException(
                        string.Format(StringTable.GetString(1522902072), bmpInfoHeader.GetBitsPerPixel()));
                }

                // One byte per pixel with no row padding, so a 10 x 3 rectangle takes 30 bytes.
                // Pixels that no run reaches stay zero.
                var pixels = new byte[rectangle.Width * rectangle.Height];

                using (var streamContainer = new RangeStream(owner.GetStream().Stream, null))
                {
                    // Decoding starts where the underlying stream currently stands, so that stream
                    // must already sit at the pixel data.
                    streamContainer.Position = streamContainer.GetInnerStream().Position;
                    // A non-negative height means rows are stored bottom-up, so decoding starts at
                    // row height-1 and steps by -1. A negative height means rows run top-down from
                    // row 0 with a step of +1.
                    if (bmpInfoHeader.GetHeight() >= 0)
                    {
                        Rle8Load(
                            streamContainer, pixels, rectangle, bmpInfoHeader.GetWidth(), bmpInfoHeader.GetHeight() - 1, -1);
                    }
                    else
                    {
                        Rle8Load(streamContainer, pixels, rectangle, bmpInfoHeader.GetWidth(), 0, 1);
                    }
                }
                return pixels;
            }

            if (bmpInfoHeader.GetCompression() == BitmapCompression.Rle4)
            {
                if (bmpInfoHeader.GetBitsPerPixel() != 4)
                {
                    throw new NotSupportedException(
                        string.Format(StringTable.GetString(1522902179), bmpInfoHeader.GetBitsPerPixel()));
                }

                // Two 4-bit pixels per byte, with each row rounded up to whole bytes: width 5
                // gives (5+1)/2 = 3 bytes per row. The array starts zeroed, which the OR-based
                // nibble writes rely on.
                var pixels = new byte[((rectangle.Width + 1) / 2) * rectangle.Height];

                using (var streamContainer = new RangeStream(owner.GetStream().Stream, null))
                {
                    streamContainer.Position = streamContainer.GetInnerStream().Position;

                    if (bmpInfoHeader.GetHeight() >= 0)
                    {
                        Rle4Load(
                            streamContainer, pixels, rectangle, bmpInfoHeader.GetWidth(), bmpInfoHeader.GetHeight() - 1, -1);
                    }
                    else
                    {
                        Rle4Load(
                            streamContainer, pixels, rectangle, bmpInfoHeader.GetWidth(), 0, 1);
                    }
                }
                return pixels;
            }

            if (bmpInfoHeader.IsCompressed())
            {
                // Block-compressed data is returned undecoded; PartialArgb32Loader later hands it
                // to BitmapDxtCodec.
                return LoadDxtData(rectangle);
            }

            // For uncompressed rows the owner's layout gives the bytes per row, the offset of the
            // first row and the distance between rows. LoadRawPixels then reads rectangle.Height
            // rows of Stride bytes each.
            var loaderParameters = owner.CalculateRowLayout(rectangle);

            var rawData = new byte[loaderParameters.Stride * rectangle.Height];

            LoadRawPixels(rawData, loaderParameters.Stride, loaderParameters.StartPosition,
                          loaderParameters.LineFeed, rectangle.Height);

            return rawData;
        }

        /// <summary>
        /// Decodes RLE8 pairs of count and value, writing only the pixels inside rectangle into
        /// buffer, indexed from the rectangle's top-left corner. x counts columns from 0 and yy is
        /// the current image row. Decoding stops at an end-of-bitmap marker or once yy passes the
        /// rectangle in the direction of step. A pair cut short by the end of the stream throws
        /// InvalidDataException.
        /// </summary>
        private static void Rle8Load(Stream stream, byte[] buffer, Rectangle rectangle, int w, int y, int step)
        {
            int x = 0;
            int yy = y;
            while (true)
            {
                if ((step < 0 && yy < rectangle.Top) || (step > 0 && yy > rectangle.Bottom))
                {
                    break;
                }

                var cnt = stream.ReadByte();
                var val = stream.ReadByte();

                if (cnt == -1 || val == -1)
                {
                    throw new InvalidDataException(StringTable.GetString(1522902826));
                }

                if (cnt == 0)
                {
                    //extension
                    if (val == 0)
                    {
                        //EOL
                        x = 0;
                        // End of line: back to column 0 and one row along in the decoding
                        // direction.
                        yy += step;
                    }
                    else if (val == 1)
                    {
                        //EOB
                        break;
                    }
                    else if (val == 2)
                    {
                        //MOVE
                        cnt = stream.ReadByte();
                        val = stream.ReadByte();

                        // Delta escape: the next two bytes move right by dx columns and along by
                        // dy rows. A move that lands at or beyond width w throws
                        // IndexOutOfRangeException.
                        x += cnt & 0xff;
                        yy += (val & 0xff) * step;

                        if (x < w)
                        {
                            continue;
                        }

                        throw new IndexOutOfRangeException(StringTable.GetString(1522902784));
                    }
                    else
                    {
                        //absolute mode
                        cnt = val & 0xff;
                        // Absolute runs are padded to an even byte count in the stream, so the
                        // padded length is read to stay aligned. A count of 3 gives (24+15)/16*2 =
                        // 4 bytes, of which 3 are pixels.
                        var compCount = (cnt * 8 + 15) / 16 * 2;
                        var compBuffer = new byte [compCount];

                        stream.Read(compBuffer, 0, compBuffer.Length);

                        for (int i = 0; i < cnt; i++)
                        {
                            // Pixels past the image width are dropped rather than wrapped to the
                            // next row; x stays at w until an end-of-line.
                            if (x == w)
                            {
                                //skip out of surface data
                                break;
                            }

                            if (rectangle.Contains(x, yy))
                            {
                                // Example: for a rectangle at left 2, top 5, width 10, pixel x 4
                                // on row 7 goes to (7-5)*10 + (4-2) = 22.
                                int index = ((yy - rectangle.Top) * rectangle.Width) + (x - rectangle.Left);
                                buffer[index] = compBuffer[i];
                            }
                            x++;
                        }
                    }
                }
                else
                {
                    //encoded mode
                    int cc = cnt & 0xff;
                    // Encoded run: cnt copies of the single value byte, clipped at the image width
                    // like absolute runs.
                    for (int i = 0; i < cc; i++)
                    {
                        if (x == w)
                        {
                            //skip out of surface data
                            break;
                        }

                        if (rectangle.Contains(x, yy))
                        {
                            int index = ((yy - rectangle.Top) * rectangle.Width) + (x - rectangle.Left);
                            buffer[index] = (byte)val;
                        }
                        x++;
                    }
                }
            }
        }

        /// <summary>
        /// Same run structure as Rle8Load but with 4-bit pixels. Absolute runs go to LoadCompressed
        /// and encoded runs to LoadEncoded; both write packed nibbles and advance x by reference.
        /// </summary>
        private static void Rle4Load(Stream stream, byte[] buffer, Rectangle rectangle, int w, int y, int step)
        {
            int cnt;
            int val;
            int x = 0;
            int yy = y;
            while (true)
            {
                if ((step < 0 && yy < rectangle.Top) || (step > 0 && yy > rectangle.Bottom))
                {
                    break;
                }

                cnt = stream.ReadByte();
                val = stream.ReadByte();

                if (cnt == -1 || val == -1)
                {
                    throw new InvalidDataException(StringTable.GetString(1522902826));
                }

                if (cnt == 0)
                {
                    //extension
                    if (val == 0)
                    {
                        //EOL
                        x = 0;
                        yy += step;
                    }
                    else if (val == 1)
                    {
                        //EOB
                        break;
                    }
                    else if (val == 2)
                    {
                        //MOVE
                        cnt = stream.ReadByte();
                        val = stream.ReadByte();
                        x += cnt & 0xff;
                        yy += (val & 0xff) * step;

                        if (x < w)
                        {
                            continue;
                        }

                        throw new IndexOutOfRangeException(StringTable.GetString(1522902784));
                    }
                    else
                    {
                        LoadCompressed(stream, buffer, rectangle, w, val, ref x, yy);
                    }
                }
                else
                {
                    LoadEncoded(buffer, rectangle, w, cnt, val, ref x, yy);
                }
            }
        }

        /// <summary>
        /// Absolute 4-bit run: val pixels follow as nibbles, high nibble first, padded in the
        /// stream to an even byte count; for example, 5 pixels read (20+15)/16*2 = 4 bytes. Each
        /// byte yields up to two pixels, and the j counter stops after val of them, so an odd count
        /// uses only the high nibble of the last byte.
        /// </summary>
        private static void LoadCompressed(Stream stream, byte[] buffer, Rectangle rectangle, int w, int val, ref int x, int yy)
        {
            int compCount = val & 0xff;
            int compLength = (compCount * 4 + 15) / 16 * 2;
            var unCompBuffer = new byte [compLength];

            stream.Read(unCompBuffer, 0, unCompBuffer.Length);

            int j = 0;
            for (int i = 0; i < compLength; i++)
            {
                if (x == w)
                {
                    //skip out of surface data
                    break;
                }

                var v0 = (byte)(unCompBuffer[i] >> 4);

                if (rectangle.Contains(x, yy))
                {
                    // The target byte is the row offset in rows of (Width+1)/2 bytes plus half the
                    // column offset. An even offset fills the high nibble and an odd one the low
                    // nibble; with left 3, pixel x 6 has offset 3 and lands in the low nibble of
                    // byte 1.
                    int dataIndex = ((yy - rectangle.Top) * ((rectangle.Width + 1) / 2)) + ((x - rectangle.Left) / 2);
                    if (((x - rectangle.Left) & 1) == 0)
                    {
                        buffer[dataIndex] = (byte)((v0 << 4) | buffer[dataIndex]);
                    }
                    else
                    {
                        buffer[dataIndex] = (byte)(buffer[dataIndex] | v0);
                    }
                }

                x++;
                j++;

                //double check as we may get truncated sequence because of even/odd bits count
                if (j >= compCount)
                {
                    break;
                }

                var v1 = (byte)(unCompBuffer[i] & 0xf);

                if (rectangle.Contains(x, yy))
                {
                    int dataIndex = ((yy - rectangle.Top) * ((rectangle.Width + 1) / 2)) + ((x - rectangle.Left) / 2);
                    if (((x - rectangle.Left) & 1) == 0)
                    {
                        buffer[dataIndex] = (byte)((v1 << 4) | buffer[dataIndex]);
                    }
                    else
                    {
                        buffer[dataIndex] = (byte)(buffer[dataIndex] | v1);
                    }
                }

                x++;
                j++;

                //double check as we may get truncated sequence because of even/odd bits count
                if (j >= compCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Encoded 4-bit run: cnt pixels alternate between the high and low nibble of the value,
        /// starting with the high one, so count 3 and value 0x12 give 1, 2, 1.
        /// </summary>
        private static void LoadEncoded(byte[] buffer, Rectangle rectangle, int w, int cnt, int val, ref int x, int yy)
        {
            //encoded mode
            int cc = cnt & 0xff;
            var v0 = (byte)(val >> 4);
            var v1 = (byte)(val & 0xf);

            for (int i = 0; i < cc; i++)
            {
                if (x == w)
                {
                    //skip out of surface data
                    break;
                }

                if (rectangle.Contains(x, yy))
                {
                    int dataIndex = ((yy - rectangle.Top) * ((rectangle.Width + 1) / 2)) + ((x - rectangle.Left) / 2);
                    // The alternation follows the run index i, while the nibble slot in buffer
                    // follows the column offset, so the two are tracked separately.
                    byte v = ((i % 2) == 0) ? v0 : v1;
                    if (((x - rectangle.Left) & 1) == 0)
                    {
                        buffer[dataIndex] = (byte)((v << 4) | buffer[dataIndex]);
                    }
                    else
                    {
                        buffer[dataIndex] = (byte)(buffer[dataIndex] | v);
                    }
                }

                x++;
            }
        }

        /// <summary>
        /// Copies as many bytes as BitmapDxtCodec.GetDxtSize gives for the rectangle, starting at
        /// the stream's current position, without decoding them.
        /// </summary>
        private byte[] LoadDxtData(Rectangle rectangle)
        {
            var buffer = new byte[BitmapDxtCodec.GetDxtSize(rectangle.Width, rectangle.Height)];
            using (var streamContainer = new RangeStream(owner.GetStream().Stream, null))
            {
                streamContainer.Position = streamContainer.GetInnerStream().Position;
                streamContainer.Read(buffer, 0, buffer.Length);
            }

            return buffer;
        }

        /// <summary>
        /// Reads height rows of stride bytes each. The position is set afresh for every row from
        /// initialPosition, which moves by toNextLine per row, so row padding and gaps in the file
        /// are skipped.
        /// </summary>
        private void LoadRawPixels(byte[] buffer, int stride, long initialPosition, long toNextLine, int height)
        {
            int lineIndex = 0;
            using (var streamContainer = new RangeStream(owner.GetStream().Stream, null))
            {
                while (lineIndex < height)
                {
                    streamContainer.Position = initialPosition;
                    streamContainer.Read(buffer, stride * lineIndex, stride);

                    initialPosition += toNextLine;
                    lineIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Produces ARGB pixels for one rectangle at a time and passes them to the caller's
    /// IPartialArgb32PixelLoader; its size methods give memory estimates for that work.
    /// </summary>
    private sealed class PartialArgb32Loader : RasterDataReader, IRectangleStatistics, IPixelSource, IDisposableRaster
    {
        private readonly IPartialArgb32PixelLoader _loader;

        public PartialArgb32Loader(BmpRasterImage owner, IPartialArgb32PixelLoader loader) : base(owner)
        {
            _loader = loader;
        }

        public void ReadPartialPixels(Rectangle rectangle)
        {
            var tempSize = rectangle.Width * rectangle.Height;
            // With a positive limit, a rectangle whose pixel count exceeds it throws
            // OutOfMemoryException before any buffer is allocated. A limit of zero or less turns
            // the check off.
            if (MemoryLimit.GetMaxAllowedSize() > 0 && tempSize > MemoryLimit.GetMaxAllowedSize())
                throw new OutOfMemoryException();

            var argb32PixelData = new int[tempSize];
            var rawData = ReadPixelBytes(rectangle);
            // The row stride is recovered from the buffer length; for example, 120 bytes over 4
            // rows gives 30.
            var stride = rawData.Length / rectangle.Height;
            ReadArgb32Pixels(argb32PixelData, rawData, rectangle, stride);

            ApplyTransparencyMask(argb32PixelData, rectangle);

            // The loader receives the rectangle, its pixels, and its top-left and bottom-right
            // corners.
            _loader.Process(rectangle, argb32PixelData, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public ulong GetRectangleSize(Rectangle rectangle)
        {
            // Estimates the bytes ReadPartialPixels holds for the rectangle: four bytes per ARGB
            // pixel plus the raw rows, sized from the uncompressed row layout.
            ulong argbSize = SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
            ulong rawDataSize = SizeCalculator.SizeOf<byte>(owner.CalculateRowLayout(rectangle).Stride * rectangle.Height);
            return argbSize + rawDataSize;
        }

        public ulong GetRectangleOffset(Rectangle rectangle)
        {
            // The same estimate for a single row of the rectangle.
            ulong argbSize = SizeCalculator.SizeOf<int>(rectangle.Width);
            ulong rawDataSize = SizeCalculator.SizeOf<byte>(owner.CalculateRowLayout(rectangle).Stride);
            return argbSize + rawDataSize;
        }

        public ulong GetTotalSize()
        {
            // Fixed per-pixel figure: one int plus one byte.
            return SizeCalculator.SizeOf<int>(1) + SizeCalculator.SizeOf<byte>(1);
        }

        private void ReadArgb32Pixels(int[] argb32PixelData, byte[] rawData, Rectangle rectangle, int stride)
        {
            // Compressed headers go to BitmapDxtCodec along with the header's compression kind;
            // stride is not passed on that path.
            if (owner.GetHeader().IsCompressed())
            {
                BitmapDxtCodec.EncodeDxt1(owner.GetHeader().GetCompression(), argb32PixelData, rawData, rectangle);
                return;
            }

            owner.ConvertToArgb32(argb32PixelData, rawData, rectangle, stride);
        }

        private void ApplyTransparencyMask(int[] argb32PixelData, Rectangle rectangle)
        {
            var bmpImage = owner.GetImage();
            var transparencyMask = bmpImage.GetTransparencyMask();
            // The mask is applied only when the image has one and it matches this BMP; it acts on
            // the whole ARGB buffer of the rectangle.
            if (transparencyMask != null && transparencyMask.IsCompatibleBmp(bmpImage))
            {
                transparencyMask.ApplyMask(argb32PixelData, rectangle);
            }
        }
    }

    /// <summary>
    /// Produces raw bytes for one rectangle in the pixel format of the supplied RawDataSettings and
    /// passes them to the caller's IPartialRawDataLoader.
    /// </summary>
    private sealed class PartialRawLoader : RasterDataReader, IRectangleStatistics, IPixelSource, IDisposableRaster
    {
        private readonly IPartialRawDataLoader _loader;
        private readonly int _width;
        private readonly PixelDataFormat _pixelDataFormat;
        private readonly IColorPalette _colorPalette;
        private readonly DitheringMethods _ditheringMethod;
        private readonly IIndexedColorConverter _indexedColorConverter;
        private readonly IColorConverter _customColorConverter;
        private readonly int _fallbackIndex;
        private readonly int _lineSize;

        public PartialRawLoader(BmpRasterImage owner, RawDataSettings rawDataSettings, IPartialRawDataLoader loader, int width) : base(owner)
        {
            _loader = loader;
            _width = width;

            // Store arguments for internal use.
            _pixelDataFormat = rawDataSettings.PixelDataFormat;
            _colorPalette = rawDataSettings.ColorPalette;
            _ditheringMethod = rawDataSettings.DitheringMethod;
            _indexedColorConverter = rawDataSettings.IndexedColorConverter;
            _customColorConverter = rawDataSettings.CustomColorConverter;
            _fallbackIndex = rawDataSettings.FallbackIndex;
            _lineSize = rawDataSettings.LineSize;
        }

        public void ReadRawPixels(Rectangle rectangle)
        {
            // Read pixels as they are.
            var decodedData = ReadPixelBytes(rectangle);

            // Let the image inspect the raw data.
            owner.OnRawDataRead(decodedData);

            // Load header of the image to get some meta-data.
            var header = owner.GetHeader();

            // The output buffer holds GetLineSize bytes per row in the target format. The
            // converter from GetPartialRawDataLoader fills it from the decoded bytes, with both
            // buffers starting at offset 0.
            var data = new byte[GetLineSize(rectangle) * rectangle.Height];
            GetPartialRawDataLoader(header, rectangle)
                .Convert(
                    rectangle, decodedData, 0, data, 0);

            // The mask step runs after conversion, so it works on target-format bytes.
            ApplyTransparencyMask(data, rectangle);

            _loader.Process(rectangle, data, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
        }

        public ulong GetRectangleSize(Rectangle rectangle)
        {
            // Estimate made of the raw source rows plus the converted rows. The converted rows are
            // sized by a default header with the image's full width and the target bit depth, so
            // partial rectangles are counted at full row length.
            ulong rawDataSize = SizeCalculator.SizeOf<byte>(owner.CalculateRowLayout(rectangle).Stride * rectangle.Height);
            var targetHeader = new BmpImageHeader();
            targetHeader.InitializeDefault();
            targetHeader.SetWidth(owner.GetHeader().GetWidth());
            targetHeader.SetBitsPerPixel((ushort)_pixelDataFormat.BitsPerPixel);
            ulong convertedSize = SizeCalculator.SizeOf<byte>(targetHeader.GetRowStride() * rectangle.Height);
            return rawDataSize + convertedSize;
        }

        public ulong GetRectangleOffset(Rectangle rectangle)
        {
            // The same two-part estimate for a single row.
            ulong rawDataSize = SizeCalculator.SizeOf<byte>(owner.CalculateRowLayout(rectangle).Stride);
            var targetHeader = new BmpImageHeader();
            targetHeader.InitializeDefault();
            targetHeader.SetWidth(owner.GetHeader().GetWidth());
            targetHeader.SetBitsPerPixel((ushort)_pixelDataFormat.BitsPerPixel);
            ulong convertedSize = SizeCalculator.SizeOf<byte>(targetHeader.GetRowStride());
            return rawDataSize + convertedSize;
        }

        public ulong GetTotalSize()
        {
            // Fixed overhead figure: one RowLayout plus four ints, one long and two bytes,
            // measured by marshal sizes.
            int loaderParametersSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RowLayout));
            int intFieldsSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * 4;
            int longFieldsSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(long));
            int byteFieldsSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(byte)) * 2;
            return (ulong)(loaderParametersSize + intFieldsSize + longFieldsSize + byteFieldsSize);
        }

        private PixelConverter2 GetPartialRawDataLoader(BmpImageHeader header, Rectangle rectangle)
        {
            var arguments = new object[] { this, header, rectangle };
            // The converter comes from a routine run by the shared script engine, which is given
            // this loader, the header and the rectangle.
            return (PixelConverter2)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "Geq87`5Ta-", arguments);
        }

        /// <summary>
        /// Full-width rectangles reuse the configured LineSize, which may include row padding;
        /// partial ones get just the bytes that span their bits. Example at 4 bits with left 3 and
        /// right 10: the start byte is 12/8 = 1 and the end is (40+7)/8 = 5, giving 4 bytes.
        /// </summary>
        private int GetLineSize(Rectangle rectangle)
        {
            int left = rectangle.Left;
            int right = rectangle.Right;
            if (left == 0 && right == _width)
            {
                return _lineSize;
            }

            int bitsPerPixel = _pixelDataFormat.BitsPerPixel;
            int startOffset = bitsPerPixel * left / 8;
            return (bitsPerPixel * right + 7) / 8 - startOffset;
        }

        private void ApplyTransparencyMask(byte[] data, Rectangle rectangle)
        {
            var bmpImage = owner.GetImage();
            var transparencyMask = bmpImage.GetTransparencyMask();
            var pixelDataFormat = _pixelDataFormat;
            // Only 32-bit RGB or BGR output gets the mask; every other target format is passed on
            // unchanged.
            if (transparencyMask != null
                && transparencyMask.IsCompatibleBmp(bmpImage)
                && pixelDataFormat.BitsPerPixel == 32
                && (pixelDataFormat.PixelFormat == PixelFormat.Rgb || pixelDataFormat.PixelFormat == PixelFormat.Bgr))
            {
                transparencyMask.ApplyMask(data, rectangle);
            }
        }
    }
}
