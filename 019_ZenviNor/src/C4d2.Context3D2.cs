/*
 * Decodes a region of a JPEG-style image in horizontal batches of MCU-high stripes, converts each
 * batch's colors and hands the result to a tile writer. SetBounds does the work while holding a
 * lock on the decoder's source. For each batch it checks the size against a memory limit, sets
 * bufferArea and targetArea, builds the color pipeline with CreateEncoder, allocates the component
 * buffers and passes the stripe range to the decoder. ProcessTiles applies each component's
 * palette and writes targetArea through a SubRectSink. When a batch does not fit in memory, the
 * stripe count is halved and the batch is retried.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class TileRenderer3 : IBoundsAware
{
    /// <summary>
    /// Area in image pixels that the component buffers cover for the current batch: the full
    /// aligned width and whole stripes only.
    /// </summary>
    private Rectangle bufferArea;

    /// <summary>
    /// The part of the requested rectangle decoded in the current batch; it lies inside bufferArea.
    /// </summary>
    private Rectangle targetArea;

    /// <summary>
    /// True only when explicit output options were given and their color model differs from the
    /// decoder's own.
    /// </summary>
    private readonly bool needsColorConversion;

    private readonly JpegDecoder decoder;

    private readonly IRenderOptions2 renderOptions;

    private readonly IImageSourceHolder imageSource;

    private readonly RenderOptions6 outputOptions;

    private readonly IArrayProvider<byte> bufferProvider;

    private object tag;

    /// <summary>
    /// Rebuilt by CreateEncoder for each batch and read by WriteTarget; it is null until the first
    /// batch.
    /// </summary>
    private PixelExtractor pixelExtractor;

    private EntityAppearance appearance;

    /// <summary>
    /// Must be set through SetMonitor before SetBounds runs, because SetBounds reads and evicts
    /// through it without a null check.
    /// </summary>
    private CacheNode monitor;

    public TileRenderer3(JpegDecoder decoder, IRenderOptions2 renderOptions, RenderOptions6 outputOptions, IImageSourceHolder imageSource, EntityAppearance appearance)
    {
        this.decoder = decoder;
        this.renderOptions = renderOptions;
        this.imageSource = imageSource;
        // With no explicit options, output uses the decoder's own settings, so
        // needsColorConversion stays false.
        this.outputOptions = outputOptions ?? this.decoder.GetPen();
        needsColorConversion = outputOptions != null && !(this.decoder.GetPen().GetExportSettings().GetColorModel() == outputOptions.GetExportSettings().GetColorModel());
        if (appearance != null)
        {
            StoreTag(appearance);
            this.appearance = appearance;
        }
        // ExactOrGreaterSize lets buffers be larger than requested; the provider is released when
        // SetBounds finishes.
        bufferProvider = ArrayFactory3<byte>.Create(ArraySizeMode.ExactOrGreaterSize);
    }

    public CacheNode GetMonitor()
    {
        return monitor;
    }

    public void SetMonitor(CacheNode value)
    {
        monitor = value;
    }

    public void SetBounds(Rectangle rectangle)
    {
        try
        {
            DecoderState2 state = decoder.GetPalette();
            IToggleable interruption = AmbientContextHolder.GetCurrent();
            object syncRoot = state.GetSource().SyncRoot;
            bool lockTaken = false;
            try
            {
                // Other users of the source are kept out until this region is decoded, since the
                // source is reset and read here.
                System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
                state.GetSource().Reset();
                // Registration lets the decoder report back to this object; the outer finally
                // removes it even when decoding fails or is cancelled.
                decoder.AddListener(this);
                decoder.DecodeScans(state.GetSource(), rectangle, -1, -1, -1, false);
                decoder.ConfigureScanLength();
                // Clamps the request to the image; for example, a 500x500 request on a 300x200
                // image becomes 300x200 at the origin.
                rectangle = Rectangle.Intersect(new Rectangle(0, 0, (int)state.GetHeader().GetWidth(), (int)state.GetHeader().GetHeight()), rectangle);
                // Buffer rows span the image width rounded up to a multiple of 8 times the largest
                // horizontal sampling factor, so whole MCU columns fit.
                int alignedWidth = IntMath2.RoundUpToMultiple(state.GetHeader().GetWidth(), 8 * state.GetHeader().GetMaxHorizontalSampling());
                // One stripe is one MCU row: 8 pixel rows times the largest vertical sampling
                // factor, for example 16 for sampling 2.
                int stripeHeight = 8 * state.GetHeader().GetMaxVerticalSampling();
                int lastImageStripe = IntMath2.CeilDivide(state.GetHeader().GetHeight(), stripeHeight) - 1;
                int top = rectangle.Top;
                int bottom = rectangle.Bottom;
                // Stripe indices are zero-based. For rows 0 to 100 with 16-row stripes,
                // firstStripe is 0, lastStripe is 6 and stripeCount is 7. maxStripe keeps the
                // request's last stripe so later batches are capped at it.
                int firstStripe = rectangle.Top / stripeHeight;
                int lastStripe = IntMath2.CeilDivide(rectangle.Bottom, stripeHeight) - 1;
                int maxStripe = lastStripe;
                int stripeCount = lastStripe - firstStripe + 1;
                Rectangle region = default(Rectangle);
                // Each pass decodes rows top to bottom; the first pass tries every stripe of the
                // request at once.
                while (top < rectangle.Bottom)
                {
                    // Cancellation is checked once per pass, which includes retries after a memory
                    // failure.
                    if (interruption != null && interruption.IsCancellationRequested())
                    {
                        throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }
                    try
                    {
                        region.Left = rectangle.Left;
                        region.Top = top;
                        region.Width = rectangle.Width;
                        region.Height = bottom - top;
                        // The budget is half the size the monitor reports for this object,
                        // narrowed by the process-wide limit through MinPositive; a result that is
                        // not positive skips the check.
                        int memoryLimit = (int)GetMonitor().GetOrAddSize(this) / 2;
                        memoryLimit = CacheNode.MinPositive(memoryLimit, MemoryUtility.GetMemoryLimit());
                        if (memoryLimit > 0)
                        {
                            long required = EstimateMemory(firstStripe, lastStripe, lastImageStripe, alignedWidth, stripeHeight, region);
                            // A single stripe cannot be split further, so an oversized estimate is
                            // only logged and the batch goes ahead. With more stripes, the
                            // OutOfMemoryException reaches the handler below, which retries with
                            // half as many.
                            if (required > memoryLimit)
                            {
                                if (firstStripe == lastStripe)
                                {
                                    Console.WriteLine(ResourceStrings2.GetString(-923679336), new object[] { memoryLimit, alignedWidth, stripeHeight, required });
                                }
                                else
                                {
                                    throw new OutOfMemoryException();
                                }
                            }
                        }
                        // bufferArea starts at column 0 and at the first stripe's top row, so it
                        // holds whole MCU rows even when region is narrower or starts lower.
                        bufferArea = new Rectangle(0, firstStripe * stripeHeight, alignedWidth, stripeCount * stripeHeight);
                        targetArea = region;
                        // CreateEncoder reads bufferArea and targetArea, so both must be set
                        // before it runs.
                        CreateEncoder();
                        AllocateBuffers(stripeCount, alignedWidth, stripeHeight);
                        decoder.ResetCaches(firstStripe, lastStripe, lastImageStripe, region);
                        GetMonitor().CollectGarbage();
                    }
                    catch (OutOfMemoryException)
                    {
                        // Dropping the component buffers frees their memory before the retry;
                        // AllocateBuffers recreates them at the smaller size.
                        if (decoder.GetRawComponents() != null)
                        {
                            for (int i = 0; i < state.GetHeader().GetComponents().Length; i++)
                            {
                                decoder.GetRawComponents()[i] = null;
                            }
                        }
                        // Example of halving: 7 stripes from stripe 0 become 3, so lastStripe is 2
                        // and bottom is min(48, 100) = 48. A single stripe that still fails is
                        // rethrown.
                        if (stripeCount > 1)
                        {
                            stripeCount >>= 1;
                            lastStripe = firstStripe + stripeCount - 1;
                            bottom = Math.Min((lastStripe + 1) * stripeHeight, rectangle.Bottom);
                            continue;
                        }
                        throw;
                    }
                    // The next batch keeps the current stripeCount. Continuing the example, top 48
                    // gives stripes 3 to 5 with bottom 96, then top 96 gives stripe 6 alone
                    // (clipped by maxStripe) with bottom 100.
                    top = bottom;
                    if (top < rectangle.Bottom)
                    {
                        firstStripe = top / stripeHeight;
                        lastStripe = firstStripe + stripeCount - 1;
                        if (lastStripe > maxStripe)
                        {
                            lastStripe = maxStripe;
                            stripeCount = maxStripe - firstStripe + 1;
                        }
                        bottom = Math.Min((lastStripe + 1) * stripeHeight, rectangle.Bottom);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(syncRoot);
                }
            }
        }
        finally
        {
            // Runs whether decoding finished, was cancelled or failed: it unregisters this object,
            // releases the buffers and evicts this object from the monitor.
            decoder.RemoveListener(this);
            bufferProvider.Release();
            GetMonitor().Evict(this);
            GetMonitor().CollectGarbage();
        }
    }

    /// <summary>
    /// Estimates the bytes a batch needs as the sum of four parts: raw component samples,
    /// per-component block storage at 16 per unit, the output area, and, when colors are converted,
    /// a copy scaled by the ratio of target to source components.
    /// </summary>
    private long EstimateMemory(int firstStripe, int lastStripe, int lastImageStripe, int width, int stripeHeight, Rectangle region)
    {
        DecoderState2 state = decoder.GetPalette();
        int stripeCount = lastStripe - firstStripe + 1;
        int componentCount = state.GetHeader().GetComponents().Length;
        // For example, 2 stripes of width 640 and height 16 with 3 components give 2*640*16*3 =
        // 61440.
        long rawSize = (long)stripeCount * (long)width * stripeHeight * componentCount;
        long blockSize = 0L;
        int blockFactor = 16;
        for (int i = 0; i < state.GetHeader().GetComponents().Length; i++)
        {
            PngHeader3 component = state.GetHeader().GetComponents()[i];
            int rows = component.GetPairLow() * stripeCount;
            int columns = component.GetPairHigh() * state.GetImageHeight();
            blockSize += rows * columns * blockFactor;
        }
        Rectangle first = TileLayout.GetTileBounds(firstStripe, lastImageStripe, state.GetHeader().GetMaxVerticalSampling(), region);
        Rectangle last = TileLayout.GetTileBounds(lastStripe, lastImageStripe, state.GetHeader().GetMaxVerticalSampling(), region);
        // The covered area runs from the first stripe's tile top to the last stripe's tile bottom
        // and uses the last tile's width.
        Rectangle covered = new Rectangle(first.X, first.Y, last.Width, last.Bottom - first.Top);
        long outputSize = (long)covered.Width * (long)covered.Height * componentCount;
        long convertedSize = 0L;
        if (needsColorConversion)
        {
            ColorValue sourceColor = decoder.GetPen().GetExportSettings();
            // With 4 target and 3 source components, an outputSize of 30000 adds 4*30000/3 =
            // 40000.
            convertedSize = outputOptions.GetExportSettings().GetComponentCount() * outputSize / sourceColor.GetComponentCount();
        }
        return rawSize + blockSize + outputSize + convertedSize;
    }

    /// <summary>
    /// Does nothing; this renderer does its work in ProcessTiles.
    /// </summary>
    public void OnTileReady(object sender, int index, Rectangle area)
    {
    }

    /// <summary>
    /// Ignores senders that are not a JpegDecoder. Palettes are applied first because WriteTarget
    /// reads the arrays that ApplyPalettes replaced.
    /// </summary>
    public void ProcessTiles(object sender, int index)
    {
        JpegDecoder source = sender as JpegDecoder;
        if (source != null)
        {
            ApplyPalettes(source.GetRawComponents());
            WriteTarget(source.GetRawComponents());
        }
    }

    private void StoreTag(EntityAppearance value)
    {
        tag = value.GetTag();
    }

    private void ApplyPalettes(byte[][] components)
    {
        DecoderState2 state = decoder.GetPalette();
        int i = 0;
        while (i < state.GetHeader().GetComponents().Length)
        {
            PngHeader3 component = state.GetHeader().GetComponents()[i];
            // Each component array is replaced by its palette's output over the whole buffer size,
            // not only the target area.
            components[i] = component.GetPalette().Transform(components[i], bufferArea.Width, bufferArea.Height);
            i++;
        }
    }

    private void WriteTarget(byte[][] components)
    {
        Rectangle area = targetArea;
        // Converts targetArea to buffer coordinates; with a bufferArea top of 32 and a targetArea
        // top of 40, the offset row is 8.
        area.Offset(-bufferArea.X, -bufferArea.Y);
        // The target component count is used as the bytes per pixel for the sink's row copies.
        SubRectSink sink = new SubRectSink(pixelExtractor.ExtractRegion(components, area), targetArea, outputOptions.GetExportSettings().GetComponentCount(), renderOptions);
        TileWriter2.WriteTiles(targetArea, sink, (IContentSource)appearance);
    }

    /// <summary>
    /// Builds pixelExtractor for the current batch, choosing a row writer from the source and
    /// target color models. It must run after bufferArea and targetArea are set.
    /// </summary>
    public void CreateEncoder()
    {
        ColorValue targetColor;
        ColorValue sourceColor;
        Rectangle area = targetArea;
        area.Offset(-bufferArea.X, -bufferArea.Y);
        sourceColor = decoder.GetPen().GetExportSettings();
        targetColor = outputOptions.GetExportSettings();
        if (needsColorConversion)
        {
            if (sourceColor.GetColorModel() == ColorType3.Ycck)
            {
                StreamContainer firstContainer = null;
                StreamContainer secondContainer = null;
                bool ownsContainers = false;
                PixelRowWriter writer;
                // If neither external source is usable (each one missing or ignored), YCCK data is
                // converted without streams. Otherwise each of the two streams comes from the
                // image source or from an embedded default.
                if ((imageSource.GetFallbackSource() == null || imageSource.IsSourceIgnored()) && (imageSource.GetSecondarySource() == null || imageSource.IsSourceIgnored()))
                {
                    writer = new YcckToRgbConverter();
                }
                else
                {
                    Stream firstStream = imageSource.GetFallbackSource() != null && !imageSource.IsSourceIgnored() ? imageSource.GetFallbackSource().Stream : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream;
                    Stream secondStream = imageSource.GetSecondarySource() != null && !imageSource.IsSourceIgnored() ? imageSource.GetSecondarySource().Stream : EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream;
                    firstContainer = new StreamContainer(firstStream);
                    secondContainer = new StreamContainer(secondStream);
                    writer = new RangeUtility();
                    ownsContainers = true;
                }
                try
                {
                    // Source stride is width times components times precision divided by 8; for
                    // 640 pixels, 4 components and precision 8 that is 2560 bytes. Target stride
                    // is the area width times the target component count.
                    writer.Configure(bufferArea.Width, bufferArea.Height, bufferArea.Width * sourceColor.GetComponentCount() * decoder.GetPalette().GetHeader().GetPrecision() / 8, null, sourceColor, area, null, targetColor, area.Width * targetColor.GetComponentCount(), default(ColorConverter3), null, null, 0, tag);
                    if (ownsContainers)
                    {
                        ((RangeUtility)writer).Initialize(firstContainer, secondContainer, true, true);
                    }
                    pixelExtractor = new PixelExtractor(writer, targetColor.GetComponentCount(), bufferArea.Width, bufferProvider);
                }
                finally
                {
                    // Containers are released after Initialize and also when configuration throws;
                    // only the stream branch creates any.
                    ImageCache cache = (ImageCache)((object)ImageCache.GetInstance());
                    if (ownsContainers)
                    {
                        cache.ReleaseContainer(firstContainer);
                        cache.ReleaseContainer(secondContainer);
                    }
                }
            }
            else if (sourceColor.GetColorModel() == ColorType3.Cmyk)
            {
                Stream firstStream = imageSource.GetFallbackSource() != null && !imageSource.IsSourceIgnored() ? imageSource.GetFallbackSource().Stream : EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream;
                Stream secondStream = imageSource.GetSecondarySource() != null && !imageSource.IsSourceIgnored() ? imageSource.GetSecondarySource().Stream : EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream;
                StreamContainer firstContainer = new StreamContainer(firstStream);
                StreamContainer secondContainer = new StreamContainer(secondStream);
                try
                {
                    InvertedColorTransformer transformer = new InvertedColorTransformer();
                    transformer.Configure(bufferArea.Width, bufferArea.Height, bufferArea.Width * sourceColor.GetComponentCount() * decoder.GetPalette().GetHeader().GetPrecision() / 8, null, sourceColor, area, null, targetColor, area.Width * targetColor.GetComponentCount(), default(ColorConverter3), null, null, 0, tag);
                    transformer.Initialize(firstContainer, secondContainer, true, true);
                    pixelExtractor = new PixelExtractor(transformer, targetColor.GetComponentCount(), bufferArea.Width, bufferProvider);
                }
                finally
                {
                    ImageCache cache = (ImageCache)((object)ImageCache.GetInstance());
                    cache.ReleaseContainer(firstContainer);
                    cache.ReleaseContainer(secondContainer);
                }
            }
            else
            {
                // A default YCbCr source with an approximate target goes through
                // IndexedPaletteConverter2 using the output palette; every other pair goes through
                // ConverterRegistry.
                if (sourceColor == ColorValue.GetYcbcrDefault() && targetColor.IsApproximate())
                {
                    IndexedPaletteConverter2 paletteConverter = new IndexedPaletteConverter2();
                    paletteConverter.Configure(bufferArea.Width, bufferArea.Height, bufferArea.Width * sourceColor.GetComponentCount() * decoder.GetPalette().GetHeader().GetPrecision() / 8, null, sourceColor, area, outputOptions.GetColorPalette(), targetColor, area.Width * targetColor.GetComponentCount(), default(ColorConverter3), null, null, 0, tag);
                    pixelExtractor = new PixelExtractor(paletteConverter, targetColor.GetComponentCount(), bufferArea.Width, bufferProvider);
                    return;
                }
                PixelRowWriter converter = ConverterRegistry.CreateConverter(bufferArea.Width, bufferArea.Height, bufferArea.Width * sourceColor.GetComponentCount() * decoder.GetPalette().GetHeader().GetPrecision() / 8, null, sourceColor, area, outputOptions.GetColorPalette(), targetColor, area.Width * targetColor.GetComponentCount(), default(ColorConverter3), null, null, 0, tag);
                pixelExtractor = new PixelExtractor(converter, targetColor.GetComponentCount(), bufferArea.Width, bufferProvider);
                return;
            }
        }
        else
        {
            // No conversion is needed, so a plain writer copies samples through with the same
            // color settings.
            PixelRowWriter plainWriter = new PlainRasterWriter();
            plainWriter.Configure(bufferArea.Width, bufferArea.Height, bufferArea.Width * sourceColor.GetComponentCount() * decoder.GetPalette().GetHeader().GetPrecision() / 8, null, sourceColor, area, null, targetColor, area.Width * targetColor.GetComponentCount(), default(ColorConverter3), null, null, 0, tag);
            pixelExtractor = new PixelExtractor(plainWriter, targetColor.GetComponentCount(), bufferArea.Width, bufferProvider);
        }
    }

    /// <summary>
    /// Makes sure each component has a buffer of at least width*stripeHeight*stripeCount bytes and
    /// reuses any larger one; for example, 640*16*3 = 30720.
    /// </summary>
    private void AllocateBuffers(int stripeCount, int width, int stripeHeight)
    {
        DecoderState2 state = decoder.GetPalette();
        if (decoder.GetRawComponents() == null)
        {
            // Ten slots are allocated whatever the component count; only the first componentCount
            // slots are filled.
            decoder.SetRawComponents(new byte[10][]);
        }
        int size = width * stripeHeight * stripeCount;
        for (int i = 0; i < state.GetHeader().GetComponents().Length; i++)
        {
            byte[] buffer = decoder.GetRawComponents()[i];
            if (buffer == null || buffer.Length < size)
            {
                decoder.GetRawComponents()[i] = new byte[size];
            }
            // Gamma is reset to 0 on every component for the new batch.
            state.GetHeader().GetComponents()[i].SetGamma(0);
        }
    }

    /// <summary>
    /// Holds one contiguous block of pixels for area and passes requested sub-rectangles of it on
    /// to renderOptions.
    /// </summary>
    internal sealed class SubRectSink : IBoundsAware
    {
        private readonly byte[] data;

        private readonly Rectangle area;

        private readonly int bytesPerPixel;

        private readonly IRenderOptions2 renderOptions;

        public SubRectSink(byte[] data, Rectangle area, int bytesPerPixel, IRenderOptions2 renderOptions)
        {
            this.data = data;
            this.area = area;
            this.bytesPerPixel = bytesPerPixel;
            this.renderOptions = renderOptions;
        }

        public void SetBounds(Rectangle rectangle)
        {
            // An exact match passes the whole array on without copying.
            if (rectangle.X == area.X && rectangle.Y == area.Y && rectangle.Width == area.Width && rectangle.Height == area.Height)
            {
                renderOptions.SetBounds(rectangle, data, new Point(rectangle.X, rectangle.Y), new Point(rectangle.Right, rectangle.Bottom));
                return;
            }
            // The rectangle must lie inside area. Example: 5 rows and 10 columns into an area 100
            // wide, 20 by 3 pixels, 3 bytes per pixel gives a start of 1530, a source stride of
            // 300, a target stride of 60 and 180 result bytes.
            int rowOffset = rectangle.Y - area.Y;
            int columnOffset = rectangle.X - area.X;
            int sourceIndex = (rowOffset * area.Width + columnOffset) * bytesPerPixel;
            int targetIndex = 0;
            int sourceStride = area.Width * bytesPerPixel;
            int targetStride = rectangle.Width * bytesPerPixel;
            byte[] result = new byte[rectangle.Width * rectangle.Height * bytesPerPixel];
            for (int i = 0; i < rectangle.Height; i++)
            {
                Array.Copy(data, sourceIndex, result, targetIndex, targetStride);
                sourceIndex += sourceStride;
                targetIndex += targetStride;
            }
            renderOptions.SetBounds(rectangle, result, new Point(rectangle.X, rectangle.Y), new Point(rectangle.Right, rectangle.Bottom));
        }
    }
}
