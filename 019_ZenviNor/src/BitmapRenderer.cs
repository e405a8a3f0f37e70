/*
 * Decodes a rectangular area of a bitmap's pixel data from its stream and passes the result on in
 * one of two ways. Draw uses DirectRenderer to build int pixels through the subclass's
 * ConvertPixels. Render uses PaletteRenderer to convert the bytes to the format that GetRegion
 * chose. Both renderers inherit PixelDecoderBase.ReadPixelData, which decodes RLE8 or RLE4, reads
 * other compressed data as one block, or reads uncompressed scanlines row by row. The appearance
 * field is shared by both paths as the content source handed to TileWriter2.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

internal abstract partial class BitmapRenderer : BitmapDecoderBase, IBoundsHandler, IRegionRenderer
{
    /// <summary>
    /// Also supplies the tag handed to ConverterRegistry in CreateRowWriter; a null appearance
    /// gives a null tag there.
    /// </summary>
    private readonly EntityAppearance appearance;

    /// <summary>
    /// Implementations fill pixels with one int per pixel of area from data; DirectRenderer passes
    /// as stride the byte length of data divided by the area's height.
    /// </summary>
    public abstract void ConvertPixels(int[] pixels, byte[] data, Rectangle area, int stride);

    protected BitmapRenderer(BmpImageHeader header, StreamContainer container, IColorPalette palette, EntityAppearance appearance)
        : base(header, container, palette)
    {
        this.appearance = appearance;
    }

    /// <summary>
    /// Render and Draw both start from this surface and take its memory strategy, so SetSurface
    /// must be called before either of them.
    /// </summary>
    public BmpImage GetSurface()
    {
        return cxux.Get();
    }

    /// <summary>
    /// Wraps the surface in a new TypedWeakReference stored in cxux, replacing any earlier one.
    /// </summary>
    public void SetSurface(BmpImage surface)
    {
        cxux = new TypedWeakReference<BmpImage>(surface);
    }

    /// <summary>
    /// Builds the options that Render uses: the source palette, the header's row stride stored as
    /// the channel count, and an export format chosen by bits per pixel. For example, a 24-bit
    /// header gets ColorValue.GetBgrTriple().
    /// </summary>
    public RenderOptions6 GetRegion()
    {
        var options = new RenderOptions6();
        BmpImageHeader header = GetHeader();
        options.SetColorPalette(GetPalette());
        options.SetChannelCount(header.GetRowStride());
        int bitsPerPixel = header.GetBitsPerPixel();
        switch (bitsPerPixel)
        {
            case 1:
                options.SetExportSettings(ColorValue.GetPixel1());
                break;
            case 2:
                options.SetExportSettings(ColorValue.GetPixel2());
                break;
            case 4:
                options.SetExportSettings(ColorValue.GetPixel4());
                break;
            case 8:
                options.SetExportSettings(ColorValue.GetPixel0());
                break;
            case 16:
                // The 16-bit case expects this renderer to be an Rgb16Decoder and picks GetPresetT
                // when it reports RGB565, otherwise GetPresetS.
                options.SetExportSettings((this as Rgb16Decoder).GetUseRgb565() ? ColorValue.GetPresetT() : ColorValue.GetPresetS());
                break;
            case 24:
                options.SetExportSettings(ColorValue.GetBgrTriple());
                break;
            case 32:
                options.SetExportSettings(ColorValue.GetBgrDefault());
                break;
            default:
                // Any other depth, such as 0 or 48, is rejected, and the message includes the
                // depth.
                throw new NotSupportedException(ResourceStrings2.GetString(-923695469) + bitsPerPixel.ToString() + ResourceStrings2.GetString(-923695464));
        }

        return options;
    }

    /// <summary>
    /// Returns true exactly when the header reports no compression; subclasses may override this.
    /// </summary>
    public virtual bool GetIsEmpty()
    {
        return !GetHeader().IsCompressed();
    }

    /// <summary>
    /// Creates a PaletteRenderer from the given options, gives it the surface's memory strategy and
    /// lets TileWriter2 drive it over the area.
    /// </summary>
    public void Render(Rectangle area, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        BmpImage surface = GetSurface();
        var renderer = new PaletteRenderer(this, options, renderOptions, surface.GetDpiX());
        renderer.SetData(surface.GetMemoryStrategy());
        TileWriter2.WriteTiles(area, renderer, (IContentSource)appearance);
    }

    /// <summary>
    /// Uses the same tiling as Render, but the DirectRenderer produces int pixels and hands them to
    /// filler instead of converted bytes.
    /// </summary>
    public void Draw(Rectangle area, IRegionFiller filler)
    {
        var renderer = new DirectRenderer(this, filler);
        renderer.SetData(GetSurface().GetMemoryStrategy());
        TileWriter2.WriteTiles(area, renderer, (IContentSource)appearance);
    }

    /// <summary>
    /// Does nothing by default; PaletteRenderer.SetBounds calls it on the freshly read bytes before
    /// conversion, so a subclass can patch them in place.
    /// </summary>
    public virtual void FixAlphaChannel(byte[] data)
    {
    }

    /// <summary>
    /// Holds the reading logic shared by both renderers; Owner gives access to the header, stream,
    /// palette and scanline layout.
    /// </summary>
    private class PixelDecoderBase : StyleHolder2
    {
        protected readonly BitmapRenderer Owner;

        protected PixelDecoderBase(BitmapRenderer owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Returns bytes for exactly the given area. RLE8 gives one byte per pixel, and RLE4 gives
        /// two pixels per byte with each row padded to a whole byte. Other compressed data comes
        /// back as a block sized by ComputeBlockBits, and uncompressed data as area.Height rows of
        /// BytesPerLine bytes each. The RLE paths throw NotSupportedException when the bit depth
        /// does not match the compression.
        /// </summary>
        protected byte[] ReadPixelData(Rectangle area)
        {
            BmpImageHeader header = Owner.GetHeader();
            if (header.GetCompression() == BitmapCompression.Rle8)
            {
                if (header.GetBitsPerPixel() != 8)
                {
                    throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923695655), header.GetBitsPerPixel()));
                }

                // The buffer starts zero-filled, so pixels that the RLE stream skips, for example
                // through a delta or an early end, stay 0.
                byte[] pixels = new byte[area.Width * area.Height];
                using (var stream = new stv(Owner.GetStream().Stream))
                {
                    // Reading starts at the Position of the stream returned by
                    // PIA7qIvbGH2L9pnyHMzg0kDKM.
                    stream.Position = stream.PIA7qIvbGH2L9pnyHMzg0kDKM().Position;
                    int startRow;
                    int rowStep;
                    // A non-negative height means rows are stored bottom-up, so decoding starts at
                    // the last row and moves up; for example, height 100 starts at row 99. A
                    // negative height stores rows top-down from row 0.
                    if (header.GetHeight() >= 0)
                    {
                        startRow = header.GetHeight() - 1;
                        rowStep = -1;
                    }
                    else
                    {
                        startRow = 0;
                        rowStep = 1;
                    }

                    // The full image width, not the area width, bounds each run, because runs are
                    // laid out across whole image rows.
                    DecodeRle8(stream, pixels, area, header.GetWidth(), startRow, rowStep);
                }

                return pixels;
            }

            if (header.GetCompression() == BitmapCompression.Rle4)
            {
                if (header.GetBitsPerPixel() != 4)
                {
                    throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923695840), header.GetBitsPerPixel()));
                }

                // Two pixels per byte, with each row rounded up to a whole byte.
                byte[] pixels = new byte[(area.Width + 1) / 2 * area.Height];
                using (var stream = new stv(Owner.GetStream().Stream))
                {
                    stream.Position = stream.PIA7qIvbGH2L9pnyHMzg0kDKM().Position;
                    int startRow;
                    int rowStep;
                    if (header.GetHeight() >= 0)
                    {
                        startRow = header.GetHeight() - 1;
                        rowStep = -1;
                    }
                    else
                    {
                        startRow = 0;
                        rowStep = 1;
                    }

                    DecodeRle4(stream, pixels, area, header.GetWidth(), startRow, rowStep);
                }

                return pixels;
            }

            // The remaining compressed formats are read as one raw block with no row handling.
            if (header.IsCompressed())
            {
                return ReadCompressedData(area);
            }

            // For uncompressed data, GetScanlineInfo gives the bytes per row, the offset of the
            // first row and the step between rows for this area.
            BitmapDecoderBase.ScanlineInfo info = Owner.GetScanlineInfo(area);
            byte[] data = new byte[info.BytesPerLine * area.Height];
            ReadScanlines(data, info.BytesPerLine, info.ByteOffset, info.Step, area.Height);
            return data;
        }

        /// <summary>
        /// Decodes RLE8 codes until the rows leave the area, an end-of-bitmap code appears or the
        /// stream ends. Only pixels inside the area are written.
        /// </summary>
        private static void DecodeRle8(Stream stream, byte[] pixels, Rectangle area, int imageWidth, int startRow, int rowStep)
        {
            int x = 0;
            int y = startRow;
            while (true)
            {
                // Decoding stops once y passes the area in the direction of travel: below area.Top
                // when moving up, or beyond area.Bottom when moving down. Rows before the area are
                // still decoded, but nothing is written for them.
                if (rowStep < 0 && y < area.Top || rowStep > 0 && y > area.Bottom)
                {
                    break;
                }

                // Every code is a byte pair; a missing byte means the stream has ended, and
                // decoding stops without an error.
                int first = stream.ReadByte();
                int second = stream.ReadByte();
                if (first < 0 || second < 0)
                {
                    break;
                }

                if (first == 0)
                {
                    // The pair 0,0 ends the row: x goes back to column 0 and y moves one row in
                    // rowStep's direction.
                    if (second == 0)
                    {
                        x = 0;
                        y += rowStep;
                    }
                    else
                    {
                        // The pair 0,1 ends the bitmap.
                        if (second == 1)
                        {
                            break;
                        }

                        // The pair 0,2 is a delta: the next two bytes move x right and move y by
                        // that many rows. Landing at or beyond the image width throws
                        // IndexOutOfRangeException.
                        if (second == 2)
                        {
                            first = stream.ReadByte();
                            second = stream.ReadByte();
                            x += first & 255;
                            y += (second & 255) * rowStep;
                            if (x < imageWidth)
                            {
                                continue;
                            }

                            throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923695433));
                        }

                        // The pair 0,n with n of 3 or more is an absolute run of n literal bytes
                        // padded to an even count. For n = 3, the code reads (24 + 15) / 16 * 2 =
                        // 4 bytes and uses the first 3.
                        int count = second & 255;
                        byte[] run = new byte[(count * 8 + 15) / 16 * 2];
                        stream.Read(run, 0, run.Length);
                        for (int i = 0; i < count; i++, x++)
                        {
                            // Pixels past the image width are dropped, but the padded run has
                            // already been consumed, so the stream stays aligned.
                            if (x == imageWidth)
                            {
                                break;
                            }

                            if (area.Contains(x, y))
                            {
                                // Example: area Left 2, Top 5 and Width 4 with pixel x 3, y 6 give
                                // index (6 - 5) * 4 + (3 - 2) = 5.
                                int index = (y - area.Top) * area.Width + (x - area.Left);
                                pixels[index] = run[i];
                            }
                        }
                    }
                }
                else
                {
                    // A non-zero first byte starts an encoded run: the value in second is repeated
                    // first times.
                    int count = first & 255;
                    for (int i = 0; i < count; i++, x++)
                    {
                        if (x == imageWidth)
                        {
                            break;
                        }

                        if (area.Contains(x, y))
                        {
                            int index = (y - area.Top) * area.Width + (x - area.Left);
                            pixels[index] = (byte)second;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like DecodeRle8, but packs two 4-bit pixels per output byte. The column within the
        /// area picks the high or low nibble.
        /// </summary>
        private static void DecodeRle4(Stream stream, byte[] pixels, Rectangle area, int imageWidth, int startRow, int rowStep)
        {
            int x = 0;
            int y = startRow;
            while (true)
            {
                if (rowStep < 0 && y < area.Top || rowStep > 0 && y > area.Bottom)
                {
                    break;
                }

                int first = stream.ReadByte();
                int second = stream.ReadByte();
                if (first < 0 || second < 0)
                {
                    break;
                }

                if (first == 0)
                {
                    if (second == 0)
                    {
                        x = 0;
                        y += rowStep;
                    }
                    else
                    {
                        if (second == 1)
                        {
                            break;
                        }

                        if (second == 2)
                        {
                            first = stream.ReadByte();
                            second = stream.ReadByte();
                            x += first & 255;
                            y += (second & 255) * rowStep;
                            if (x < imageWidth)
                            {
                                continue;
                            }

                            throw new IndexOutOfRangeException(ResourceStrings2.GetString(-923695433));
                        }

                        // The pair 0,n for n of 3 or more is followed by n literal 4-bit pixels.
                        ReadAbsoluteRle4(stream, pixels, area, imageWidth, second, ref x, y);
                    }
                }
                else
                {
                    // A non-zero first byte paints first pixels that alternate the two nibbles of
                    // second.
                    WriteEncodedRle4(pixels, area, imageWidth, first, second, ref x, y);
                }
            }
        }

        /// <summary>
        /// Reads the absolute run's bytes padded to an even length: count 5 gives (20 + 15) / 16 *
        /// 2 = 4 bytes, of which 3 hold pixels. Each byte yields its high nibble and then its low
        /// nibble. The loop stops after count pixels or at the image width, and x advances through
        /// the ref parameter for the caller.
        /// </summary>
        private static void ReadAbsoluteRle4(Stream stream, byte[] pixels, Rectangle area, int imageWidth, int countByte, ref int x, int y)
        {
            int count = countByte & 255;
            int byteCount = (count * 4 + 15) / 16 * 2;
            byte[] data = new byte[byteCount];
            stream.Read(data, 0, data.Length);
            int written = 0;
            for (int i = 0; i < byteCount; i++)
            {
                if (x == imageWidth)
                {
                    break;
                }

                byte high = (byte)(data[i] >> 4);
                if (area.Contains(x, y))
                {
                    // Area Width 5 gives (5 + 1) / 2 = 3 bytes per row; column x - Left = 3 falls
                    // in byte 1 and, being odd, in its low nibble.
                    int index = (y - area.Top) * ((area.Width + 1) / 2) + (x - area.Left) / 2;
                    if (((x - area.Left) & 1) == 0)
                    {
                        // OR-ing into the byte relies on the freshly allocated buffer being zero
                        // in that nibble.
                        pixels[index] = (byte)(high << 4 | pixels[index]);
                    }
                    else
                    {
                        pixels[index] = (byte)(pixels[index] | high);
                    }
                }

                x++;
                written++;
                // An odd count ends here after the high nibble, leaving the last low nibble
                // unused.
                if (written >= count)
                {
                    break;
                }

                byte low = (byte)(data[i] & 15);
                if (area.Contains(x, y))
                {
                    int index = (y - area.Top) * ((area.Width + 1) / 2) + (x - area.Left) / 2;
                    if (((x - area.Left) & 1) == 0)
                    {
                        pixels[index] = (byte)(low << 4 | pixels[index]);
                    }
                    else
                    {
                        pixels[index] = (byte)(pixels[index] | low);
                    }
                }

                x++;
                written++;
                if (written >= count)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Paints an encoded run: pixel i takes the high nibble of value when i is even and the low
        /// nibble when i is odd, so count 3 with value 0x5A gives 5, A, 5. The nibble slot in the
        /// output is chosen by the column's parity within the area, independently of i.
        /// </summary>
        private static void WriteEncodedRle4(byte[] pixels, Rectangle area, int imageWidth, int countByte, int value, ref int x, int y)
        {
            int count = countByte & 255;
            byte high = (byte)(value >> 4);
            byte low = (byte)(value & 15);
            for (int i = 0; i < count; i++)
            {
                if (x == imageWidth)
                {
                    break;
                }

                if (area.Contains(x, y))
                {
                    int index = (y - area.Top) * ((area.Width + 1) / 2) + (x - area.Left) / 2;
                    bool isHighNibble = ((x - area.Left) & 1) == 0;
                    byte nibble = i % 2 == 0 ? high : low;
                    if (isHighNibble)
                    {
                        pixels[index] = (byte)(nibble << 4 | pixels[index]);
                    }
                    else
                    {
                        pixels[index] = (byte)(pixels[index] | nibble);
                    }
                }

                x++;
            }
        }

        /// <summary>
        /// Reads ComputeBlockBits(area.Width, area.Height) bytes in one call, starting at the
        /// Position of PIA7qIvbGH2L9pnyHMzg0kDKM's stream; a short read leaves the rest of the
        /// buffer zero.
        /// </summary>
        private byte[] ReadCompressedData(Rectangle area)
        {
            byte[] data = new byte[BitmapCompressionHelper.ComputeBlockBits(area.Width, area.Height)];
            using (var stream = new stv(Owner.GetStream().Stream))
            {
                stream.Position = stream.PIA7qIvbGH2L9pnyHMzg0kDKM().Position;
                stream.Read(data, 0, data.Length);
            }

            return data;
        }

        /// <summary>
        /// Seeks to each row separately, reads row r into buffer at r * bytesPerLine and then adds
        /// step to offset. The rows therefore land in the buffer in the order that
        /// GetScanlineInfo's offset and step walk them.
        /// </summary>
        private void ReadScanlines(byte[] buffer, int bytesPerLine, long offset, long step, int rowCount)
        {
            using (var stream = new stv(Owner.GetStream().Stream))
            {
                for (int row = 0; row < rowCount; row++)
                {
                    stream.Position = offset;
                    stream.Read(buffer, bytesPerLine * row, bytesPerLine);
                    offset += step;
                }
            }
        }
    }

    /// <summary>
    /// Produces int pixels for an area and passes them to the IRegionFiller.
    /// </summary>
    private sealed class DirectRenderer : PixelDecoderBase, IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly IRegionFiller filler;

        public DirectRenderer(BitmapRenderer owner, IRegionFiller filler)
            : base(owner)
        {
            this.filler = filler;
        }

        /// <summary>
        /// Reads the area's bytes, converts them into one int per pixel and fills the region from
        /// area.Location to its right-bottom corner.
        /// </summary>
        public void SetBounds(Rectangle area)
        {
            int pixelCount = area.Width * area.Height;
            // A positive MaxPixelCount caps the area, while 0 or a negative value means no cap. A
            // larger area throws OutOfMemoryException before any buffer is allocated.
            if (PixelBufferAllocator.MaxPixelCount > 0 && pixelCount > PixelBufferAllocator.MaxPixelCount)
            {
                throw new OutOfMemoryException();
            }

            int[] pixels = new int[pixelCount];
            byte[] data = ReadPixelData(area);
            // Gives the bytes per source row; for example, 40 bytes over 2 rows gives 20. For RLE8
            // this equals area.Width.
            int stride = data.Length / area.Height;
            DecodePixels(pixels, data, area, stride);
            filler.FillRegion(area, pixels, area.Location, new Point(area.Right, area.Bottom));
        }

        /// <summary>
        /// Estimates memory for the whole area as the int pixel buffer plus the source rows, both
        /// sized by TypeSizer.GetByteSize.
        /// </summary>
        public ulong MeasureWidth(Rectangle area)
        {
            ulong pixelSize = TypeSizer.GetByteSize<int>(area.Width * area.Height);
            ulong dataSize = TypeSizer.GetByteSize<byte>(Owner.GetScanlineInfo(area).BytesPerLine * area.Height);
            return pixelSize + dataSize;
        }

        /// <summary>
        /// Gives the same estimate for a single row of the area.
        /// </summary>
        public ulong MeasureHeight(Rectangle area)
        {
            ulong pixelSize = TypeSizer.GetByteSize<int>(area.Width);
            ulong dataSize = TypeSizer.GetByteSize<byte>(Owner.GetScanlineInfo(area).BytesPerLine);
            return pixelSize + dataSize;
        }

        /// <summary>
        /// Gives the cost of one int pixel plus one source byte.
        /// </summary>
        public ulong MeasureArea()
        {
            return TypeSizer.GetByteSize<int>(1) + TypeSizer.GetByteSize<byte>(1);
        }

        /// <summary>
        /// Compressed headers go through BitmapCompressionHelper.EncodeDxt1 with the compression
        /// kind; everything else goes through the owner's ConvertPixels.
        /// </summary>
        private void DecodePixels(int[] pixels, byte[] data, Rectangle area, int stride)
        {
            if (Owner.GetHeader().IsCompressed())
            {
                BitmapCompressionHelper.EncodeDxt1(Owner.GetHeader().GetCompression(), pixels, data, area);
                return;
            }

            Owner.ConvertPixels(pixels, data, area, stride);
        }
    }

    /// <summary>
    /// Converts an area's source bytes into the export format and palette from RenderOptions6 and
    /// passes the resulting rows to IRenderOptions2.
    /// </summary>
    private sealed class PaletteRenderer : PixelDecoderBase, IBoundsMeasurable, IBoundsAware, IDataHolder
    {
        private readonly IRenderOptions2 renderOptions;
        private readonly int imageWidth;
        private readonly ColorValue targetFormat;
        private readonly IColorPalette targetPalette;
        private readonly ColorConverter3 quantizer;
        private readonly IByteCopier encoder;
        private readonly IBlockTransformer filter;
        private readonly int pixelDepth;
        /// <summary>
        /// This row size is used when the area spans the whole width; GetRegion fills it from the
        /// header's row stride.
        /// </summary>
        private readonly int fullRowSize;

        public PaletteRenderer(BitmapRenderer owner, RenderOptions6 options, IRenderOptions2 renderOptions, int imageWidth)
            : base(owner)
        {
            this.renderOptions = renderOptions;
            this.imageWidth = imageWidth;
            targetFormat = options.GetExportSettings();
            targetPalette = options.GetColorPalette();
            quantizer = options.GetQuantizer();
            encoder = options.GetEncoder();
            filter = options.GetFilter();
            pixelDepth = options.GetPixelDepth();
            fullRowSize = options.GetChannelCount();
        }

        /// <summary>
        /// The order matters: FixAlphaChannel must patch the source bytes before the row writer
        /// converts them. The output holds GetRowSize(area) bytes per row for area.Height rows.
        /// </summary>
        public void SetBounds(Rectangle area)
        {
            byte[] data = ReadPixelData(area);
            Owner.FixAlphaChannel(data);
            BmpImageHeader sourceHeader = Owner.GetHeader();
            byte[] output = new byte[GetRowSize(area) * area.Height];
            CreateRowWriter(sourceHeader, area).WriteRegion(area, data, 0, output, 0);
            renderOptions.__n8567f48c0bd443bd24383e40(area, output, area.Location, new Point(area.Right, area.Bottom));
        }

        /// <summary>
        /// Estimates the whole area as source rows plus target rows. The target stride comes from a
        /// throwaway header set to the image width and the export format's total bits per pixel.
        /// </summary>
        public ulong MeasureWidth(Rectangle area)
        {
            ulong sourceSize = TypeSizer.GetByteSize<byte>(Owner.GetScanlineInfo(area).BytesPerLine * area.Height);
            var targetHeader = new BmpImageHeader();
            targetHeader.InitializeDefaults();
            targetHeader.SetWidth(Owner.GetHeader().GetWidth());
            targetHeader.SetBitsPerPixel((ushort)targetFormat.GetComponentSum());
            ulong targetSize = TypeSizer.GetByteSize<byte>(targetHeader.GetRowStride() * area.Height);
            return sourceSize + targetSize;
        }

        /// <summary>
        /// Works like MeasureWidth, but for a single row.
        /// </summary>
        public ulong MeasureHeight(Rectangle area)
        {
            ulong sourceSize = TypeSizer.GetByteSize<byte>(Owner.GetScanlineInfo(area).BytesPerLine);
            var targetHeader = new BmpImageHeader();
            targetHeader.InitializeDefaults();
            targetHeader.SetWidth(Owner.GetHeader().GetWidth());
            targetHeader.SetBitsPerPixel((ushort)targetFormat.GetComponentSum());
            ulong targetSize = TypeSizer.GetByteSize<byte>(targetHeader.GetRowStride());
            return sourceSize + targetSize;
        }

        /// <summary>
        /// Returns a fixed cost made of the sizes of ScanlineInfo, four ints, one long and two
        /// bytes.
        /// </summary>
        public ulong MeasureArea()
        {
            int infoSize = Marshal.SizeOf(typeof(BitmapDecoderBase.ScanlineInfo));
            int headerSize = Marshal.SizeOf(typeof(int)) * 4 + Marshal.SizeOf(typeof(long));
            int pixelSize = Marshal.SizeOf(typeof(byte)) * 2;
            return (ulong)(infoSize + headerSize + pixelSize);
        }

        /// <summary>
        /// Builds the converter from the source layout (width, height, BytesPerLine, palette and
        /// pixel format) to the target (palette, format and row size). It also passes in the
        /// quantizer, encoder, filter and depth from the options.
        /// </summary>
        private PixelRowWriter CreateRowWriter(BmpImageHeader header, Rectangle area)
        {
            object tag = null;
            if (Owner.appearance != null)
            {
                tag = Owner.appearance.GetTag();
            }

            BitmapDecoderBase.ScanlineInfo info = Owner.GetScanlineInfo(area);
            return ConverterRegistry.CreateConverter(area.Width, area.Height, info.BytesPerLine, Owner.GetPalette(), header.GetPixelFormat(), area, targetPalette, targetFormat, GetRowSize(area), quantizer, encoder, filter, pixelDepth, tag);
        }

        /// <summary>
        /// An area that starts at 0 and ends at imageWidth uses fullRowSize; any other area takes
        /// the bytes it spans from left to right. Example: 4 bits per pixel, left 3 and right 8
        /// give (32 + 7) / 8 - 12 / 8 = 4 - 1 = 3 bytes.
        /// </summary>
        private int GetRowSize(Rectangle area)
        {
            int left = area.Left;
            int right = area.Right;
            if (left == 0 && right == imageWidth)
            {
                return fullRowSize;
            }

            int bitsPerPixel = targetFormat.GetComponentSum();
            return (bitsPerPixel * right + 7) / 8 - bitsPerPixel * left / 8;
        }
    }
}
