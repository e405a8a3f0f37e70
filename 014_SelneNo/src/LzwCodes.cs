/*
 * Turns raster images into GIF image data, and also holds small independent helpers for PSD
 * resources, EMF and EMF+ records, 16-bit RGB predictor decoding, DXF conversion, gradient fills
 * and matrices. GifFrameEncoder works in a fixed order. PreparePalette fills or mines the palette,
 * and PrepareTransparency picks a transparent index. WriteHeader then writes the control block,
 * image descriptor, optional local palette and code size. Encode maps each pixel block to palette
 * indices and feeds rows to a row processor, which calls back into ProcessBuffer with the bytes to
 * write. Those steps share one cached block loader plus a cached alpha scan and histogram, so the
 * pixels may be enumerated several times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Gif.Blocks;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using SelneNo.Multithreading;
using Newtonsoft.Json;

/// <summary>
/// Encodes a raster frame into GIF image data.
/// </summary>
internal sealed class GifFrameEncoder : DisposableObject, IAdvancedBufferProcessor, IBufferProcessor
{
    /// <summary>
    /// Alpha byte set to 0xFF; OR-ing it into an ARGB value makes the pixel fully opaque while
    /// keeping its RGB.
    /// </summary>
    private const int OpaqueMask = unchecked((int)0xFF000000);

    /// <summary>
    /// The encoder's own container over the caller's stream; every encoded byte goes through it,
    /// and disposing the encoder disposes it.
    /// </summary>
    private readonly StreamContainer outputStream;
    private readonly Rectangle frameBounds;
    private readonly RasterImage image;
    /// <summary>
    /// Taken from the caller's options before cloning; when it is not empty, semi-transparent
    /// pixels are blended onto it instead of being thresholded.
    /// </summary>
    private readonly Color backgroundColor;
    private readonly bool hasBackgroundColor;
    private readonly GifOptions options;
    private readonly bool optionFlag;
    /// <summary>
    /// One row of palette indices, allocated by the first WriteBlock at frame width and reused for
    /// every later row.
    /// </summary>
    private byte[] rowBuffer;
    /// <summary>
    /// Created lazily by GetBlockLoader and shared by palette mining, the transparency scan and
    /// encoding.
    /// </summary>
    private RasterPixelLoader blockLoader;
    /// <summary>
    /// Built in WriteHeader, so WriteBlock cannot run before the header is written.
    /// </summary>
    private BufferedRowProcessor rowProcessor;
    /// <summary>
    /// Palette index written for transparent pixels; null means no transparency, and every pixel is
    /// then mapped to a colour.
    /// </summary>
    private int? transparentIndex;
    private int transparentColorArgb;
    private bool isEncoded;
    /// <summary>
    /// Null until a scan has run; true once PaletteUtils.IsOpaque has returned true for a scanned
    /// block.
    /// </summary>
    private bool? alphaScanResult;
    /// <summary>
    /// Histogram built by NeedsTransparentEntry and read by PrepareTransparency when a transparent
    /// colour has to be added to the palette.
    /// </summary>
    private IArgbPixelLoader histogramLoader;

    public GifFrameEncoder(RasterImage image, StreamContainer stream, Rectangle frameBounds, GifOptions options, bool optionFlag)
    {
        this.image = image;
        backgroundColor = options.BackgroundColor;
        hasBackgroundColor = !options.BackgroundColor.IsEmpty;
        // The options are cloned because PreparePalette and PrepareTransparency replace their
        // palette and control block, and the caller's instance must stay untouched.
        this.options = (GifOptions)options.Clone();
        this.optionFlag = optionFlag;
        outputStream = new StreamContainer(stream.Stream);
        outputStream.SeekBegin();
        this.frameBounds = frameBounds;
    }

    /// <summary>
    /// Callback target of the row processor created in WriteHeader; encoded bytes go straight to
    /// the output stream in the order they arrive.
    /// </summary>
    public void ProcessBuffer(byte[] buffer, int length)
    {
        outputStream.Write(buffer, 0, length);
    }

    public void FinishRow()
    {
    }

    public void FinishRows(int rowsCount)
    {
    }

    /// <summary>
    /// Runs once per instance and throws on a second call. Blocks arrive in interlaced order when
    /// the options ask for it. If the total written area does not exactly equal the loader bounds,
    /// it throws before Finish is called.
    /// </summary>
    public void Encode()
    {
        VerifyNotDisposed();
        if (isEncoded)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312985586));
        }

        WriteHeader();
        GifOptions gifOptions = options;
        int writtenPixels = 0;
        // The palette here is the one WriteHeader finalised, including any added transparent
        // entry; the cache size comes from GetCacheSize.
        CachedColorPalette palette = new CachedColorPalette(gifOptions.Palette, GetCacheSize(), false);
        RasterPixelLoader loader = GetBlockLoader();
        foreach (KeyValuePair<Rectangle, int[]> block in loader.GetPixelBlocks(gifOptions.IsInterlaced))
        {
            Rectangle blockBounds = block.Key;
            WriteBlock(block.Value, blockBounds, palette);
            writtenPixels += blockBounds.Width * blockBounds.Height;
        }

        Rectangle bounds = loader.GetBounds();
        if (writtenPixels != bounds.Width * bounds.Height)
        {
            throw new InvalidOperationException();
        }

        // isEncoded is set only after Finish returns, so a failure anywhere above leaves the
        // instance unencoded.
        rowProcessor.Finish(bounds.Height);
        isEncoded = true;
    }

    protected override void ReleaseManagedResources()
    {
        blockLoader?.Dispose();
        outputStream.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Keeps a pixel only when its alpha is strictly above the threshold, returning it with alpha
    /// forced to 0xFF; otherwise it returns 0, which WriteBlock treats as transparent. With
    /// threshold 0, alpha 0x01 survives; with threshold 0x80, alpha 0x80 becomes 0.
    /// </summary>
    private static int ToOpaque(int argb, byte alphaThreshold)
    {
        if (argb == 0)
        {
            return 0;
        }

        if ((byte)(argb >> 24) > alphaThreshold)
        {
            return OpaqueMask | argb;
        }

        return 0;
    }

    /// <summary>
    /// Composites a pixel over the background. Input 0 or alpha 0 gives 0, and alpha 0xFF returns
    /// the input unchanged. Otherwise each foreground channel is scaled with alpha, each background
    /// channel with 255 - alpha, and the two are added; for alpha 0x40 the background weight is
    /// 0xBF. The result always carries alpha 0xFF.
    /// </summary>
    private static int BlendWithBackground(int argb, int background)
    {
        int alpha = (argb >> 24) & 0xFF;
        if (argb == 0 || alpha == 0)
        {
            return 0;
        }

        if (alpha == 0xFF)
        {
            return argb;
        }

        int red = (argb >> 16) & 0xFF;
        int green = (argb >> 8) & 0xFF;
        int blue = argb & 0xFF;
        red = PremultipliedArgbLoader.ScaleChannel(red, alpha);
        green = PremultipliedArgbLoader.ScaleChannel(green, alpha);
        blue = PremultipliedArgbLoader.ScaleChannel(blue, alpha);
        int backRed = PremultipliedArgbLoader.ScaleChannel((background >> 16) & 0xFF, 255 - alpha);
        int backGreen = PremultipliedArgbLoader.ScaleChannel((background >> 8) & 0xFF, 255 - alpha);
        int backBlue = PremultipliedArgbLoader.ScaleChannel(background & 0xFF, 255 - alpha);
        red += backRed;
        green += backGreen;
        blue += backBlue;
        return OpaqueMask | red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// A positive MaxDiff selects the diffing processor, which gets a palette resized around the
    /// transparent index (0 when there is none) and -1 for "no transparent index". Otherwise rows
    /// go to the plain buffered processor, and both report back through processor.
    /// </summary>
    private static BufferedRowProcessor CreateRowProcessor(IAdvancedBufferProcessor processor, GifOptions gifOptions, int bitDepth, int? transparentColorIndex)
    {
        BufferedRowProcessor result;
        if (gifOptions.MaxDiff > 0)
        {
            IColorPalette palette = GifHelpers.ResizePalette(gifOptions.Palette, transparentColorIndex.GetValueOrDefault());
            result = new DiffingRowProcessor(processor, bitDepth, gifOptions.MaxDiff, palette, transparentColorIndex.GetValueOrDefault(-1));
        }
        else
        {
            result = new BufferedRowProcessor(processor, bitDepth);
        }

        return result;
    }

    /// <summary>
    /// A GIF frame uses its own frame rectangle, so a frame placed inside a larger canvas keeps its
    /// offset; other images use the helper's frame bounds.
    /// </summary>
    private Rectangle GetSourceBounds()
    {
        GifFrameBlock frame = image as GifFrameBlock;
        if (frame != null)
        {
            return frame.GetFrameRectangle();
        }

        return ImageBoundsHelper.GetFrameBounds(image);
    }

    /// <summary>
    /// The area is recomputed on every call, but only the first call's area counts, because the
    /// loader is created once and cached until disposal.
    /// </summary>
    private RasterPixelLoader GetBlockLoader()
    {
        Rectangle area = ImageBoundsHelper.GetIntersectionBounds(image, Rectangle.Intersect(GetSourceBounds(), frameBounds));
        if (blockLoader == null)
        {
            blockLoader = new RasterPixelLoader(image, area, options, false);
        }

        return blockLoader;
    }

    /// <summary>
    /// Converts a block of ARGB pixels to palette indices row by row, checking the thread's
    /// interrupt monitor before each row. With no transparent index, every pixel is mapped to its
    /// nearest colour, even a 0 from ToOpaque, and the threshold is 0. With one, AlphaThreshold
    /// applies unless blending, and any pixel that ends up as 0 gets the transparent index.
    /// </summary>
    private void WriteBlock(int[] pixels, Rectangle bounds, IColorPalette palette)
    {
        // Blocks must not be wider than the frame, since each row writes bounds.Width entries into
        // this buffer.
        byte[] row = rowBuffer ?? new byte[frameBounds.Width];
        rowBuffer = row;
        bool blend = hasBackgroundColor;
        int background = backgroundColor.ToArgb();
        int count;

        if (!transparentIndex.HasValue)
        {
            for (int y = 0; y < bounds.Height; y++)
            {
                InterruptHelper.ThrowIfInterrupted(InterruptMonitor.ThreadLocalInstance, StringDecoder.DecodeString(312610945));
                int rowOffset = y * bounds.Width;
                count = 0;
                for (int x = 0; x < bounds.Width; x++)
                {
                    int color = pixels[rowOffset + x];
                    if (blend)
                    {
                        color = BlendWithBackground(color, background);
                    }
                    else
                    {
                        color = ToOpaque(color, 0);
                    }

                    row[count++] = (byte)palette.GetNearestColorIndex(color);
                }

                rowProcessor.ProcessRow(row, count);
            }

            return;
        }

        byte transparent = (byte)transparentIndex.Value;
        for (int y = 0; y < bounds.Height; y++)
        {
            InterruptHelper.ThrowIfInterrupted(InterruptMonitor.ThreadLocalInstance, StringDecoder.DecodeString(312610945));
            int rowOffset = y * bounds.Width;
            count = 0;
            for (int x = 0; x < bounds.Width; x++)
            {
                int source = pixels[rowOffset + x];
                int color;
                if (blend)
                {
                    color = BlendWithBackground(source, background);
                }
                else
                {
                    color = ToOpaque(source, options.AlphaThreshold);
                }

                // Zero covers pixels at or below the alpha threshold, alpha-zero pixels when
                // blending, and any input pixel that is exactly 0.
                if (color == 0)
                {
                    row[count++] = transparent;
                }
                else
                {
                    row[count++] = (byte)palette.GetNearestColorIndex(color);
                }
            }

            rowProcessor.ProcessRow(row, count);
        }
    }

    private void WriteHeader()
    {
        if (isEncoded)
        {
            return;
        }

        // PreparePalette must run first: PrepareTransparency throws without a palette and may
        // append a transparent entry to it.
        PreparePalette();
        PrepareTransparency();
        GifOptions gifOptions = options;
        // The graphics control block, carrying the transparency flag set above, is written before
        // the image descriptor.
        gifOptions.GetControlBlock()?.Save(outputStream.Stream);
        IColorPalette palette = gifOptions.Palette;
        PaletteHelper2.GetBitDepth(palette.EntriesCount, out _);
        int entriesCount = palette.EntriesCount;
        bool hasLocalPalette = gifOptions.GetColorType() == GifColorType.LocalPalette;
        // The local colour table size is passed only when the colour type is LocalPalette;
        // otherwise 0 is passed and no table follows.
        byte flags = GifScreenDescriptor.ComputeFlagByte(hasLocalPalette ? entriesCount : 0, hasLocalPalette, false, gifOptions.IsInterlaced);
        Rectangle descriptorBounds = ImageBoundsHelper.IntersectAndOffset(frameBounds, GetSourceBounds());
        GifFrameBlock.WriteImageDescriptor(outputStream, descriptorBounds, flags);
        if (hasLocalPalette)
        {
            GifHelpers.WritePalette(outputStream, palette);
        }

        // The code size must cover both the palette and the transparent index. Any result outside
        // 2..8 is clamped, so the minimum is 2, and the same value becomes the bit depth given to
        // the row processor.
        byte codeSize = (byte)PaletteUtils.CeilingLog2(Math.Max(entriesCount, transparentIndex.HasValue ? transparentIndex.Value + 1 : 0));
        codeSize = (byte)GeometryHelper3.Clamp((int)codeSize, 2, 8);
        outputStream.WriteByte(codeSize);
        rowProcessor = CreateRowProcessor(this, gifOptions, codeSize, transparentIndex);
        rowProcessor.Start();
    }

    private void PreparePalette()
    {
        GifOptions gifOptions = options;
        IColorPalette current = gifOptions.Palette;
        // A caller-supplied palette is padded to a power-of-two size and used as is.
        gifOptions.Palette = current == null ? null : PaletteHelper2.PadToPowerOfTwo(current);
        IColorPalette palette = gifOptions.Palette;
        if (palette != null)
        {
            return;
        }

        // Without one, a GIF frame supplies its own palette, an image palette of at most 256
        // entries is reused, and anything else is mined from the pixels.
        GifFrameBlock frame = image as GifFrameBlock;
        if (frame != null)
        {
            gifOptions.ApplyFramePalette(frame);
            palette = gifOptions.Palette;
        }
        else
        {
            IColorPalette sourcePalette = image.Palette;
            if (sourcePalette != null && sourcePalette.EntriesCount <= 256)
            {
                palette = sourcePalette;
            }
            else
            {
                // Colour clustering over every pixel block, limited to 1 << max bit depth colours,
                // e.g. 256 at depth 8.
                PixelLoaderBase3 miner = ColorPaletteHelper.CreatePaletteMiner(PaletteMiningMethod.ColorClustering, gifOptions.BackgroundColor, false);
                bool scanResult = false;
                foreach (KeyValuePair<Rectangle, int[]> block in GetBlockLoader().GetPixelBlocks(false))
                {
                    Rectangle blockBounds = block.Key;
                    miner.Process(blockBounds, block.Value, blockBounds.Location, blockBounds.GetEndPoint());
                    // The alpha check runs until the first block for which IsOpaque is true; the
                    // result is cached so that NeedsTransparentEntry can reuse it.
                    if (!scanResult)
                    {
                        scanResult |= PaletteUtils.IsOpaque((IEnumerable<int>)block.Value);
                    }
                }

                alphaScanResult = scanResult;
                palette = new ColorPalette(miner.GetPalette(1 << gifOptions.GetMaxBitDepth()));
            }
        }

        // Padding is repeated because a frame or image palette may not have a power-of-two length.
        gifOptions.Palette = palette != null ? PaletteHelper2.PadToPowerOfTwo(palette) : null;
    }

    private void PrepareTransparency()
    {
        GifOptions gifOptions = options;
        if (gifOptions.Palette == null)
        {
            throw new InvalidOperationException();
        }

        RasterImage source = image;
        bool? hasTransparentColor = gifOptions.HasTransparentColor;
        // An explicit false in the options, or a source with neither alpha nor a transparent
        // colour, disables transparency, and transparentIndex stays null.
        if (hasTransparentColor == false || !source.HasAlpha && !source.HasTransparentColor)
        {
            if (gifOptions.GetControlBlock() != null)
            {
                gifOptions.GetControlBlock().HasTransparentColor = false;
            }

            return;
        }

        IColorPalette palette = gifOptions.Palette;
        int transparentColor = source.TransparentColor.ToArgb();
        transparentColorArgb = transparentColor;
        int? index = transparentIndex;
        GifFrameBlock frame = source as GifFrameBlock;
        byte frameIndex;
        // A GIF source's own transparent index is reused only when its palette equals the output
        // palette, since otherwise the index would point at a different colour. Its control block
        // is copied only when the options have none.
        if (frame != null && GifFrameHelper.TryGetTransparentIndex(frame.ControlBlock, out frameIndex))
        {
            if (PaletteUtils.PalettesEqual(frame.Palette, palette))
            {
                index = frameIndex;
            }

            if (gifOptions.GetControlBlock() == null)
            {
                gifOptions.SetControlBlock((GifGraphicsControlBlock)frame.ControlBlock.CloneBlock());
            }
        }
        else
        {
            int? optionsIndex = gifOptions.GetTransparentIndex();
            if (optionsIndex.HasValue)
            {
                index = optionsIndex.Value;
            }
        }

        // A transparent colour is added only when no index came from the source or the options and
        // the pixel scan calls for one. The histogram from that scan guides the palette change,
        // and keepPalette holds for palette colour types or when a source palette is set.
        if (!index.HasValue && NeedsTransparentEntry())
        {
            bool keepPalette = !GifPaletteChecker.IsNoPalette(gifOptions.GetColorType()) || gifOptions.GetSourcePalette() != null;
            int addedIndex;
            gifOptions.Palette = PaletteHelper2.AddTransparentColor(gifOptions.Palette, histogramLoader.ReadArgbRow(), transparentColor, keepPalette, out addedIndex);
            index = addedIndex;
        }

        // The clone stored back in the options carries the final flag and index, with index 0 when
        // there is no transparency.
        GifGraphicsControlBlock controlBlock = gifOptions.GetControlBlock()?.CloneBlock() as GifGraphicsControlBlock ?? new GifGraphicsControlBlock();
        controlBlock.HasTransparentColor = index.HasValue;
        controlBlock.TransparentColorIndex = (byte)index.GetValueOrDefault();
        gifOptions.SetControlBlock(controlBlock);
        transparentIndex = index;
    }

    /// <summary>
    /// Buffered storage gets 1,048,576 entries; otherwise the frame area is used, capped at
    /// 4,194,304, so a 100x100 frame gives 10,000.
    /// </summary>
    private int GetCacheSize()
    {
        int size = 1048576;
        if (!image.GetStorage().IsBuffered())
        {
            size = (int)Math.Min(4194304L, RectangleExtensions.GetArea(frameBounds));
        }

        return size;
    }

    /// <summary>
    /// Returns the cached result only when a histogram also exists; otherwise it rescans every
    /// block to build a Histogram565. The IsOpaque check runs only when nothing was cached, and
    /// stops at its first true. A true result is stored in alphaScanResult, while a false one keeps
    /// any earlier value.
    /// </summary>
    private bool NeedsTransparentEntry()
    {
        bool? cached = alphaScanResult;
        if (cached.HasValue && histogramLoader != null)
        {
            return cached.Value;
        }

        Histogram565 histogram = new Histogram565();
        bool result = alphaScanResult.GetValueOrDefault();
        foreach (KeyValuePair<Rectangle, int[]> block in GetBlockLoader().GetPixelBlocks(false))
        {
            if (!cached.HasValue && !result)
            {
                result = PaletteUtils.IsOpaque((IEnumerable<int>)block.Value);
            }

            Rectangle blockBounds = block.Key;
            histogram.Process(blockBounds, block.Value, blockBounds.Location, blockBounds.GetEndPoint());
        }

        alphaScanResult = result ? true : alphaScanResult;
        histogramLoader = histogram;
        return result;
    }
}

/// <summary>
/// Fills each invalidated area from a gradient and saves it through the writer as ARGB32 pixels.
/// </summary>
[Tag]
internal sealed class PixelBufferRowSaver : IRegionInvalidator
{
    private readonly IPixelWriter writer;
    private GradientFiller filler;

    internal PixelBufferRowSaver(IPixelWriter writer, Rectangle bounds, IGradientFill fill)
    {
        this.writer = writer;
        // The filler is sized once, from the constructor's bounds.
        filler = new GradientFiller(fill, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Evaluate receives coordinates relative to the area's top-left corner, so each area starts at
    /// the gradient's (0,0). Pixels are stored row-major at y * width + x.
    /// </summary>
    public void Invalidate(Rectangle area)
    {
        int[] pixels = new int[area.Height * area.Width];
        for (int y = 0; y < area.Height; y++)
        {
            for (int x = 0; x < area.Width; x++)
            {
                pixels[y * area.Width + x] = filler.Evaluate(x, y);
            }
        }

        writer.SaveArgb32Pixels(area, pixels);
    }
}

/// <summary>
/// PSD resource with id 1024 carrying one 16-bit layer index; only LayerIndex, the sole
/// JsonProperty member, is serialized to JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class LayerBlock : PsdResource
{
    private short layerIndex;

    [JsonConstructor]
    public LayerBlock()
    {
        SetId(1024);
    }

    /// <summary>
    /// Two bytes, matching the single Int16 written by WriteContent; the two must change together.
    /// </summary>
    public override int GetDataSize()
    {
        return 2;
    }

    public override int GetMinimalVersion()
    {
        return 5;
    }

    [JsonProperty]
    public short LayerIndex
    {
        get
        {
            return layerIndex;
        }

        set
        {
            layerIndex = value;
        }
    }

    /// <summary>
    /// Written big-endian, so index 1 becomes bytes 00 01.
    /// </summary>
    protected override void WriteContent(StreamContainer stream)
    {
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(LayerIndex));
    }
}

internal sealed class ExtraHeaderRecord : PositionedRecord
{
    /// <summary>
    /// Sets the record position to 88, skips 23 bytes on the active stream, then reads four Int32
    /// values through the active writer and discards them.
    /// </summary>
    public override void ApplyToTarget(NestedStreamContext context)
    {
        SetPosition(88L);
        context.GetActiveStream().Seek(23L, SeekOrigin.Current);
        context.GetActiveWriter().ReadInt32();
        context.GetActiveWriter().ReadInt32();
        context.GetActiveWriter().ReadInt32();
        context.GetActiveWriter().ReadInt32();
    }
}

[Tag]
internal sealed class DxfConverter
{
    /// <summary>
    /// Loads a serialized object from inputPath, which must be PaperSettings or the cast throws;
    /// the input file is closed before export starts. The settings are exported as a one-element
    /// array, and the result is written with the default code page to outputPath, which is created
    /// or overwritten.
    /// </summary>
    public static void ConvertToDxf(string inputPath, string outputPath, DxfOptions options)
    {
        PaperSettings settings;
        using (FileStream input = new FileStream(inputPath, FileMode.Open))
        {
            ImageSerializer2 serializer = new ImageSerializer2();
            settings = (PaperSettings)serializer.Load(input);
        }

        DxfImageExporter exporter = new DxfImageExporter(new PaperSettings[] { settings });
        EldeTix eldeTix = exporter.Export(options);
        using (Stream output = new FileStream(outputPath, FileMode.Create))
        {
            DocumentWriter writer = new DocumentWriter(output, eldeTix, CodePage.Default);
            writer.Execute();
        }
    }
}

/// <summary>
/// Undoes horizontal differencing on 16-bit-per-channel RGB. Each stored value is a delta added to
/// the previous pixel's channel, wrapping modulo 65536, and the running sums restart at 0 on each
/// row.
/// </summary>
internal sealed class PredictorRgb48Decoder : PackedPixelReader
{
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;
    private int redSum;
    private int greenSum;
    private int blueSum;

    public PredictorRgb48Decoder(int bitsPerPixel, int channels, int stride, Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, channels, stride, bounds)
    {
        // Pixel stride in bytes, e.g. 6 for 48 bits per pixel; only the first six bytes of each
        // pixel are read.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(object destination, ref int index, byte[] data, int offset, int length, int count)
    {
        int[] pixels = (int[])destination;
        int red = redSum;
        int green = greenSum;
        int blue = blueSum;
        int step = bytesPerPixel;
        bool littleEndian = isLittleEndian;
        // Maps 0..65535 onto 0..255: 65535 gives 255.0 + 0.5, truncated to 255, and 32768 gives
        // 127.5 + 0.5, truncated to 128.
        float scale = 0.0038910506f;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                deltaRed = data[offset + 1] << 8 | data[offset];
                deltaGreen = data[offset + 3] << 8 | data[offset + 2];
                deltaBlue = data[offset + 5] << 8 | data[offset + 4];
            }
            else
            {
                deltaRed = data[offset] << 8 | data[offset + 1];
                deltaGreen = data[offset + 2] << 8 | data[offset + 3];
                deltaBlue = data[offset + 4] << 8 | data[offset + 5];
            }

            // Wraps to 16 bits: a sum of 65000 plus a delta of 1000 gives 66000 & 0xFFFF = 464.
            red = (red + deltaRed) & 0xFFFF;
            green = (green + deltaGreen) & 0xFFFF;
            blue = (blue + deltaBlue) & 0xFFFF;
            int red8 = (int)(red * scale + 0.5f);
            int green8 = (int)(green * scale + 0.5f);
            int blue8 = (int)(blue * scale + 0.5f);
            // Caps any float rounding above 255 so each channel fits in one byte.
            if (red8 > 255)
            {
                red8 = 255;
            }

            if (green8 > 255)
            {
                green8 = 255;
            }

            if (blue8 > 255)
            {
                blue8 = 255;
            }

            pixels[index++] = unchecked((int)0xFF000000) | red8 << 16 | green8 << 8 | blue8;
            offset += step;
        }

        // The sums persist across calls, so a row split over several calls keeps decoding from its
        // last pixel.
        redSum = red;
        greenSum = green;
        blueSum = blue;
    }

    /// <summary>
    /// Advances the running sums over pixels without writing any output, so pixels after a skipped
    /// run still decode from the right base.
    /// </summary>
    protected override void OnPixelRun(byte[] data, int offset, int length, int count)
    {
        bool littleEndian = isLittleEndian;
        int red = redSum;
        int green = greenSum;
        int blue = blueSum;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                deltaRed = data[offset + 1] << 8 | data[offset];
                deltaGreen = data[offset + 3] << 8 | data[offset + 2];
                deltaBlue = data[offset + 5] << 8 | data[offset + 4];
            }
            else
            {
                deltaRed = data[offset] << 8 | data[offset + 1];
                deltaGreen = data[offset + 2] << 8 | data[offset + 3];
                deltaBlue = data[offset + 4] << 8 | data[offset + 5];
            }

            red = (red + deltaRed) & 0xFFFF;
            green = (green + deltaGreen) & 0xFFFF;
            blue = (blue + deltaBlue) & 0xFFFF;
            offset += bytesPerPixel;
        }

        redSum = red;
        greenSum = green;
        blueSum = blue;
    }

    /// <summary>
    /// Each row starts from zero sums.
    /// </summary>
    protected override void OnNewRow()
    {
        redSum = 0;
        greenSum = 0;
        blueSum = 0;
    }
}

internal static class MatrixHelper
{
    /// <summary>
    /// Transforms the vector (value, value) and returns its X component; a null matrix throws.
    /// </summary>
    public static float GetScaleX(TransformMatrix matrix, float value)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987669));
        }

        return matrix.TransformVector(new System.Drawing.PointF(value, value)).X;
    }

    /// <summary>
    /// Valid only when both M11 and M22 are nonzero after rounding to five decimals; M11 = 0.000004
    /// rounds to 0 and fails.
    /// </summary>
    public static bool IsScaleValid(TransformMatrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987688));
        }

        if (Math.Round((double)matrix.M11, 5) == 0d)
        {
            return false;
        }

        return Math.Round((double)matrix.M22, 5) != 0d;
    }

    /// <summary>
    /// Builds a matrix from M11 and M22 with the other four arguments zero, dropping M12, M21 and
    /// the offsets.
    /// </summary>
    public static TransformMatrix ExtractScale(TransformMatrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312987711));
        }

        return new TransformMatrix(matrix.M11, 0f, 0f, matrix.M22, 0f, 0f);
    }
}

internal sealed class EmfFrameRegionRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads bounds, the declared region-data size, brush index, width and height in that order,
    /// then region data of the declared size; the parsed record replaces the generic one.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfFrameRgn frameRegion = new EmfFrameRgn(record);
        frameRegion.Bounds = RectangleIO.ReadRectangle(reader);
        frameRegion.RgnDataSize = reader.ReadInt32();
        frameRegion.IhBrush = reader.ReadInt32();
        frameRegion.Width = reader.ReadInt32();
        frameRegion.Height = reader.ReadInt32();
        frameRegion.RgnData = EmfRegionDataSerializer2.ReadRegionData(reader, frameRegion.RgnDataSize);
        record = frameRegion;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // Fields are copied into a fresh record so that the size recomputed below does not alter
        // the caller's record.
        EmfFrameRgn frameRegion = new EmfFrameRgn(record);
        EmfFrameRgn source = (EmfFrameRgn)record;
        frameRegion.Bounds = source.Bounds;
        frameRegion.RgnDataSize = source.RgnDataSize;
        frameRegion.IhBrush = source.IhBrush;
        frameRegion.Width = source.Width;
        frameRegion.Height = source.Height;
        frameRegion.RgnData = source.RgnData;

        // Region data is serialized to memory first so its real length is known before the size
        // field, which comes earlier in the output; a stale RgnDataSize on the source is never
        // written.
        byte[] regionData;
        using (MemoryStream memory = new MemoryStream())
        {
            using (BinaryWriter regionWriter = new BinaryWriter(memory))
            {
                EmfRegionDataSerializer2.WriteRegionData(regionWriter, frameRegion.RgnData);
                regionWriter.Flush();
                regionData = memory.ToArray();
            }
        }

        frameRegion.RgnDataSize = regionData.Length;
        RectangleIO.WriteRectangle(writer, frameRegion.Bounds);
        writer.Write(frameRegion.RgnDataSize);
        writer.Write(frameRegion.IhBrush);
        writer.Write(frameRegion.Width);
        writer.Write(frameRegion.Height);
        writer.Write(regionData, 0, regionData.Length);
    }
}

/// <summary>
/// The record has no fields beyond the generic record, so reading only wraps it and writing emits
/// nothing.
/// </summary>
internal sealed class EmfSaveDcRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSaveDc saveDc = new EmfSaveDc(record);
        record = saveDc;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}

internal static class EmfPlusBoundaryPointDataHelper
{
    /// <summary>
    /// Reads an Int32 count, then that many points; a count of zero or less leaves
    /// BoundaryPointData unset. On a seekable stream, a count needing more than the remaining bytes
    /// at 8 per point throws EndOfStreamException before reading. For example, 10 remaining bytes
    /// allow 1 point, so a count of 2 throws.
    /// </summary>
    public static EmfPlusBoundaryPointData ReadBoundaryPointData(BinaryReader reader)
    {
        EmfPlusBoundaryPointData data = new EmfPlusBoundaryPointData();
        int count = reader.ReadInt32();
        if (count > 0)
        {
            Stream stream = reader.BaseStream;
            if (stream.CanSeek && count > (stream.Length - stream.Position) / 8)
            {
                throw new EndOfStreamException();
            }

            data.BoundaryPointData = PointFSerializer.ReadPointFArray(count, reader);
        }

        return data;
    }

    /// <summary>
    /// The count is written first; an empty array writes only the count, which
    /// ReadBoundaryPointData reads back as no points.
    /// </summary>
    public static void WriteBoundaryPointData(EmfPlusBoundaryPointData data, BinaryWriter writer)
    {
        writer.Write(data.BoundaryPointData.Length);
        if (data.BoundaryPointData.Length != 0)
        {
            PointFSerializer.WritePointFArray(data.BoundaryPointData, writer);
        }
    }
}
