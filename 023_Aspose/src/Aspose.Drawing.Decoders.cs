/*
 * Encodes an image as a PNG stream. Write builds a header with CreateHeader, then writes the
 * signature and metadata chunks, the pixel data and a closing DefaultNode2 chunk, in that order,
 * all through one wrapper over the output. CreateHeader copies transparency, metadata, background
 * and region values from the source and settings into the header. WriteHeaderChunks reads those
 * values back to decide which optional chunks to emit, and may call c(false) on the header;
 * WriteImageData later tests c(). WriteImageData chooses between a direct pixel-format path and an
 * encoder-and-filter path.
 */
using System;
using System.IO;

internal static class PngWriter
{
    public static void Write(Stream output, ImageSource2 source, PngEncoderSettings settings, ImageRegion region, string modificationTime)
    {
        Archive header = PngWriter.CreateHeader(settings, source, region);
        // Every chunk goes through this wrapper, and it is disposed when the using block ends,
        // after the end chunk has been written.
        using (SubStream stream = new SubStream(output, null))
        {
            BigEndianReader2 writer = new BigEndianReader2(stream);
            PngWriter.WriteHeaderChunks(writer, header, modificationTime);
            // Pixel data must follow all header chunks. The writer is wrapped in xj and handed to
            // WriteImageData as its Stream.
            PngWriter.WriteImageData(new xj(writer), source, header, region);
            DefaultNode2 endChunk = new DefaultNode2();
            endChunk.d(writer);
        }
    }

    public static Archive CreateHeader(PngEncoderSettings settings, ImageSource2 source, ImageRegion region)
    {
        Archive header = new Archive(settings);
        header.c(source.rFiFt());
        header.pFiFd(MetadataProvider.kwv(source, (DirectoryBase) settings));
        // The source's rFiFd() value is copied only when header.c() reports true, right after c()
        // was given the source's rFiFt() value.
        if (header.c())
        {
            header.v(source.rFiFd());
        }
        header.d(source.sFiFc());
        if (header.kxt())
        {
            header.d(source.sFiFd());
        }
        
        // The region's c() and t() values are cast to uint, so a negative value would wrap to a
        // large unsigned number.
        header.v((uint)region.c());
        header.d((uint)region.t());

        return header;
    }

    public static void WriteHeaderChunks(BigEndianReader2 writer, Archive header, string modificationTime)
    {
        // The signature bytes are written before any chunk.
        byte[] array = PngSignature.GetSignature();
        writer.KziFd(array, 0, array.Length);
        HeaderRecord headerChunk = new HeaderRecord(header);
        headerChunk.d(writer);
        if (header.pFiFd() != null)
        {
            TextChunk textChunk = new TextChunk();
            textChunk.d(header.pFiFd().JTiFd());
            textChunk.d(writer);
        }
        if (header.G8iFd() != null)
        {
            BackgroundChunk backgroundChunk = new BackgroundChunk();
            backgroundChunk.d(header.G8iFd());
            backgroundChunk.d(writer);
        }

        // Skipped for null or empty strings. Otherwise DateTime.Parse uses the current culture and
        // throws FormatException on text it cannot read.
        if (!string.IsNullOrEmpty(modificationTime))
        {
            DateTime time = DateTime.Parse(modificationTime);
            TimestampBlock timeChunk = new TimestampBlock();
            timeChunk.Timestamp = time;
            timeChunk.d(writer);
        }
        
        // Indexed images get the palette and its alpha chunk here, ahead of the background chunk.
        // The PNG format requires those chunks to follow the palette.
        if (header.kxs() == PngColorType.IndexedColor)
        {
            PngWriter.WritePaletteChunks(writer, header);
        }
        
        if (header.kyh())
        {
            Header2 resolution = new Header2();
            // Per-inch resolution is converted to per-metre with 39.3701 and truncated: 96 ×
            // 39.3701 = 3779.5 becomes 3779. The flag value 1 matches the PNG unit code for
            // metres.
            resolution.SetMajor((int)(header.kxv() * 39.3701));
            resolution.SetMinor((int)(header.kyf() * 39.3701));
            resolution.SetFlag(1);
            resolution.d(writer);
        }

        // Only grayscale and truecolor images get this chunk. Every other case calls c(false), so
        // WriteImageData skips its colour replacement.
        if (header.c() && (header.kxs() == PngColorType.Grayscale || header.kxs() == PngColorType.Truecolor))
        {
            PaletteChunk2 transparency = new PaletteChunk2();
            byte[] array2 = null;
            Color2 color = header.kye();
            int num = color.jxc();
            // The three low bytes of jxc() are taken from bits 16–23, 8–15 and 0–7.
            byte b = (byte)(num >> 16);
            byte b2 = (byte)(num >> 8);
            byte b3 = (byte)num;
            if (header.kxs() == PngColorType.Grayscale)
            {
                array2 = new byte[2];
                array2[0] = 0;
                // The gray key is the truncated mean of the three bytes, stored as a two-byte
                // sample with a zero high byte: 0x30, 0x60, 0x90 give (48+96+144)/3 = 96.
                array2[1] = (byte) ((b + b2 + b3) / 3);
            }

            if (header.kxs() == PngColorType.Truecolor)
            {
                array2 = new byte[6];
                // Each byte fills the low half of its own two-byte sample, and the high halves
                // stay 0.
                array2[1] = b;
                array2[3] = b2;
                array2[5] = b3;
            }

            transparency.d(array2);
            transparency.d(writer);
        }
        else
        {
            header.c(false);
        }

        if (header.kxt())
        {
            ChunkData chunk;
            switch (header.kxs())
            {
                // A gray background is the truncated mean of the three low bytes: 0x336699 gives
                // (51+102+153)/3 = 102.
                case PngColorType.Grayscale:
                case PngColorType.GrayscaleWithAlpha:
                {
                    IdMessage grayChunk = new IdMessage();
                    Color2 background = header.kxq();
                    int num2 = background.jxc();
                    grayChunk.Id = (ushort) (((num2 >> 16 & 255) + (num2 >> 8 & 255) + (num2 & 255)) / 3);
                    chunk = grayChunk;
                    break;
                }

                case PngColorType.Truecolor:
                case PngColorType.TruecolorWithAlpha:
                {
                    jn colorChunk = new jn();
                    Color2 background = header.kxq();
                    colorChunk.d(background.jxc());
                    chunk = colorChunk;
                    break;
                }

                case PngColorType.IndexedColor:
                {
                    Jn indexChunk = new Jn();
                    ColorPalette3 palette = header.kxw();
                    // An indexed background is looked up as an index in the palette, so a missing
                    // palette throws here.
                    if (palette == null)
                    {
                        throw new DataException3(string.Empty, new EndOfStreamException(ResourceStrings.GetString(-1405874162)));
                    }
                    Color2 background = header.kxq();
                    indexChunk.d(palette.w0iFd(background.jxc()));
                    chunk = indexChunk;
                    break;
                }

                // Any other colour type is rejected, and its value is formatted into the message.
                default:
                    throw new ArgumentOutOfRangeException(string.Format(ResourceStrings.GetString(-1405874121),
                        header.kxs()));
            }

            chunk.d(writer);
        }
    }

    public static void WriteImageData(Stream output, ImageSource2 source, Archive header, ImageRegion region)
    {
        // Only the part of the region inside the source's jFiFd() bounds is read. An empty
        // intersection skips reading, but ProcessRemainder and sink.d() still run.
        ImageRegion bounds = ImageRegion.Intersect(source.jFiFd(), region);
        bool hasArea = bounds.c() > 0 && bounds.t() > 0;
        Sj sink = new Sj(output, header, source.nbd());
        try
        {
            // In the direct path the context is set to the pixel format for the header's colour
            // type. Otherwise an encoder and a row filter do the conversion.
            if (source.CEiFd() && source.rFiFv())
            {
                CallContext context = new CallContext();
                switch (header.kxs())
                {
                    case PngColorType.Grayscale:
                        context.d(PixelFormat2.Gray8);
                        break;
                    case PngColorType.Truecolor:
                        context.d(PixelFormat2.GetRgb24());
                        break;
                    case PngColorType.IndexedColor:
                        context.d(PixelFormat2.GetIndexed8());
                        // Indexed output also needs the header palette in the context.
                        context.d(header.kxw());
                        break;
                    case PngColorType.GrayscaleWithAlpha:
                        context.d(PixelFormat2.GetGrayAlpha8());
                        break;
                    case PngColorType.TruecolorWithAlpha:
                        context.d(PixelFormat2.GetArgb32());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                context.d(source.d.jtq());
                context.d(source.d.jto());
                context.d(source.d.jtr());
                context.v(Buffer2.d(bounds.c() * context.d().GetBitsPerPixel()));
                ByteTileSource tiles = new ByteTileSource(source, context, region, sink, true, 0);
                try
                {
                    if (hasArea)
                    {
                        source.d(bounds, bounds, context, tiles);
                    }

                    // This runs even when hasArea is false.
                    tiles.ProcessRemainder();
                }
                finally
                {
                    ((IDisposable)tiles).Dispose();
                }
            }
            else
            {
                EncoderBase encoder = EncoderBase.d(header, sink);
                bool sixteenBit = false;

                // A kxr() value of 16 selects LongScanlineFilter, with the encoder cast to
                // BitCursor. Any other value uses PixelFilter.
                if (header.kxr() == 16)
                {
                    sixteenBit = true;
                }

                TileProcessor processor = sixteenBit ? new LongScanlineFilter(source, region, encoder as BitCursor, new PngEncoderSettings(header), true) :
                    (TileProcessor) new PixelFilter(source, region, encoder, new PngEncoderSettings(header), true, 0);
                try
                {
                    if (hasArea)
                    {
                        if (sixteenBit)
                        {
                            BitCursor cursor = processor as BitCursor;

                            // When source.rFiFt() and header.c() both hold, rows pass through
                            // ValueReplacer. It is built with the same jxc() value as both of its
                            // first two arguments.
                            if (source.rFiFt() && header.c())
                            {
                                int num = source.rFiFd().jxc();

                                ValueReplacer replacer = new ValueReplacer(num,
                                    source.rFiFd().jxc(), cursor);
                                source.d(bounds, replacer);
                            }
                            else
                            {
                                source.d(bounds, cursor);
                            }
                        }
                        else
                        {
                            IRegionMapper mapper = processor as IRegionMapper;

                            // This is the same wrapping as the 16-bit branch, using RowConverter
                            // over the mapper.
                            if (source.rFiFt() && header.c())
                            {
                                int num = source.rFiFd().jxc();

                                RowConverter rowConverter = new RowConverter(num,
                                    source.rFiFd().jxc(), mapper);

                                source.d(bounds, rowConverter, true);
                            }
                            else
                            {
                                source.d(bounds, mapper, true);
                            }
                        }
                    }
                }
                finally
                {
                    if (processor != null)
                    {
                        ((IDisposable) processor).Dispose();
                    }
                }
            }

            // Runs after all rows have been handed on. The sink is still disposed in finally if
            // encoding throws.
            sink.d();
        }
        finally
        {
            ((IDisposable) sink).Dispose();
        }
    }

    /// <summary>
    /// Throws when the header has no palette. Otherwise it writes the palette, then one alpha byte
    /// per entry from bits 24–31 of each w0iFd() value: 0x80FF0000 gives 0x80. Every entry gets a
    /// byte, including fully opaque ones.
    /// </summary>
    private static void WritePaletteChunks(BigEndianReader2 writer, Archive header)
    {
        ColorPalette3 palette = header.kxw();
        if (palette == null)
        {
            throw new DataException3(string.Empty, new EndOfStreamException(ResourceStrings.GetString(-1405874162)));
        }

        PaletteChunk paletteChunk = new PaletteChunk(palette);
        paletteChunk.d(writer);

        int[] array2 = palette.w0iFd();
        byte[] array = new byte[array2.Length];
        for (int i = 0; i < array2.Length; i++)
        {
            byte b = (byte) (array2[i] >> 24);
            array[i] = b;
        }

        PaletteChunk2 alphaChunk = new PaletteChunk2(array);
        alphaChunk.d(writer);
    }
}
