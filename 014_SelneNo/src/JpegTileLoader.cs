/// <summary>
/// Decodes a requested image region in bands of whole MCU rows while holding the lock of the shared
/// raw-data reader. When a band's estimated or actual memory use is too large, the band is halved,
/// and one that fails at a single row is rethrown. Before each DecodeRegion call, tileBounds and
/// destinationBounds are set. FinishDecoding then upsamples the decoder's component buffers and
/// delivers the pixels through TileBufferProcessor to the partial loader. Component buffers live on
/// the decoder and are reused across bands. SetDecoderState must be called before ProcessRegion,
/// which reads that state in every band and in cleanup.
/// </summary>
internal sealed class JpegTileLoader : RawDataLoaderBase<JpegTileDecoder>
{
    /// <summary>
    /// Band in component-buffer terms: the width is the padded row stride in bytes and the height
    /// is whole MCU rows.
    /// </summary>
    private SelneNo.Rectangle tileBounds;
    /// <summary>
    /// The part of the clipped region that the current band fills, in image coordinates.
    /// </summary>
    private SelneNo.Rectangle destinationBounds;
    private PixelRowExtractor pixelReader;
    private readonly SelneNo.LoadOptions loadOptions;
    /// <summary>
    /// Must be set before ProcessRegion; if it is null, the memory check and the final cleanup
    /// throw.
    /// </summary>
    private BufferPool2 decoderState;
    public JpegTileLoader(JpegTileDecoder decoder, SelneNo.IPartialRawDataLoader loader, SelneNo.RawDataSettings settings, IColorProfileSource profileSource, SelneNo.LoadOptions options)
        : base(decoder, loader, settings, profileSource, options)
    {
        loadOptions = options;
    }
    public BufferPool2 GetDecoderState() => decoderState;
    public void SetDecoderState(BufferPool2 state) => decoderState = state;

    public override void ProcessRegion(SelneNo.Rectangle region)
    {
        try
        {
            JpegDecodeState state = image.GetPalette();
            SelneNo.Multithreading.IInterruptMonitor interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
            object syncRoot = state.RawDataReader.SyncRoot;
            bool lockTaken = false;
            try
            {
                // The lock keeps Reset and the marker and band decoding on the shared reader from
                // interleaving with other users of the same SyncRoot.
                System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
                state.RawDataReader.Reset();
                image.AddListener(this);
                image.DecodeMarkers(state.RawDataReader, region, -1, -1, -1, false);
                image.ComputeMcuRows();
                // Clips the request to the frame, where X is the width and Y is the height.
                region = SelneNo.Rectangle.Intersect(new SelneNo.Rectangle(0, 0, (int)state.JpegFrame.X, (int)state.JpegFrame.Y), region);
                // Pads the width up to a multiple of 8 × Hmax, then scales by the sample stride; a
                // width of 100 with Hmax 2 and stride 1 gives 112.
                int rowStride = IntMath.RoundUpToMultiple(state.JpegFrame.X, 8 * state.JpegFrame.Hmax) * image.GetSampleStride();
                int mcuHeight = 8 * state.JpegFrame.Vmax;
                // With height 100 and Vmax 2, mcuHeight is 16 and lastMcuRow is ceil(100/16) - 1 =
                // 6.
                int lastMcuRow = IntMath.CeilDivide(state.JpegFrame.Y, mcuHeight) - 1;
                int firstRow, lastRow;
                int top = region.Top;
                int bottom = region.Bottom;
                firstRow = region.Top / mcuHeight;
                // For top 20 and bottom 70, firstRow is 1 and lastRow is ceil(70/16) - 1 = 4, so
                // the first band tries 4 rows.
                lastRow = IntMath.CeilDivide(region.Bottom, mcuHeight) - 1;
                // Fixed cap for later bands, since lastRow changes as bands advance or shrink.
                int lastRegionRow = lastRow;
                int rowCount = lastRow - firstRow + 1;
                SelneNo.Rectangle destination = default(SelneNo.Rectangle);
                while (top < region.Bottom)
                {
                    // Interruption is checked once per band, so an interrupt takes effect between
                    // bands.
                    if (interruptMonitor != null && interruptMonitor.IsInterrupted)
                    {
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringDecoder.DecodeString(312610945));
                    }
                    try
                    {
                        destination.Left = region.Left;
                        destination.Top = top;
                        destination.Width = region.Width;
                        destination.Height = bottom - top;
                        // Half of this loader's pool buffer size is combined with the global
                        // allocation limit, and a positive result turns on the check. A single-row
                        // band skips the check, and an estimate over the limit throws an
                        // OutOfMemoryException into the shrinking handler below.
                        int memoryLimit = (int)GetDecoderState().GetObjectBufferSize(this) / 2;
                        memoryLimit = BufferPool2.CombineLimits(memoryLimit, ArrayUtils.GetAllocationLimit());
                        if (memoryLimit > 0 && EstimateMemory(firstRow, lastRow, lastMcuRow, rowStride, mcuHeight, destination) > memoryLimit && firstRow != lastRow)
                        {
                            throw new System.OutOfMemoryException();
                        }
                        // Set before DecodeRegion because the band callbacks read these bounds.
                        tileBounds = new SelneNo.Rectangle(0, firstRow * mcuHeight, rowStride, rowCount * mcuHeight);
                        destinationBounds = destination;
                        AllocateComponentBuffers(rowCount, rowStride, mcuHeight);
                        image.DecodeRegion(firstRow, lastRow, lastMcuRow, destination);
                        GetDecoderState().TriggerCollection();
                    }
                    catch (System.OutOfMemoryException)
                    {
                        // Drops the partial component buffers to free memory before retrying.
                        if (image.GetComponentData() != null)
                        {
                            for (int i = 0; i < state.JpegFrame.ComponentInfos.Length; i++)
                            {
                                image.GetComponentData()[i] = null;
                            }
                        }
                        if (rowCount > 1)
                        {
                            // Halves the band and retries the same top, because continue skips the
                            // advance: with firstRow 1 and 4 rows, the band becomes rows 1 to 2
                            // and bottom becomes min(48, 70) = 48.
                            rowCount >>= 1;
                            lastRow = firstRow + rowCount - 1;
                            bottom = System.Math.Min((lastRow + 1) * mcuHeight, region.Bottom);
                            continue;
                        }
                        throw;
                    }
                    // The next band keeps the possibly halved row count and is clamped to
                    // lastRegionRow: top 48 gives firstRow 3, lastRow 4 and bottom min(80, 70) =
                    // 70.
                    top = bottom;
                    if (top < region.Bottom)
                    {
                        firstRow = top / mcuHeight;
                        lastRow = firstRow + rowCount - 1;
                        if (lastRow > lastRegionRow)
                        {
                            lastRow = lastRegionRow;
                            rowCount = lastRegionRow - firstRow + 1;
                        }
                        bottom = System.Math.Min((lastRow + 1) * mcuHeight, region.Bottom);
                    }
                }
            }
            finally
            {
                // Exits only if Enter actually took the lock.
                if (lockTaken)
                    System.Threading.Monitor.Exit(syncRoot);
            }
        }
        finally
        {
            // Runs even if taking the lock or decoding markers failed, so the listener, the
            // buffers and this loader's pool entry are always released.
            image.RemoveListener(this);
            buffers.Clear();
            GetDecoderState().RemoveObjectBuffer(this);
            GetDecoderState().TriggerCollection();
        }
    }
    private long EstimateMemory(int firstRow, int lastRow, int lastMcuRow, int rowStride, int mcuHeight, SelneNo.Rectangle destination)
    {
        JpegDecodeState state = image.GetPalette();
        int i;
        long upsampleSize;
        int rowCount = lastRow - firstRow + 1;
        int componentCount = state.JpegFrame.ComponentInfos.Length;
        // Matches AllocateComponentBuffers: 4 rows × stride 112 × 16 × 3 components = 21504 bytes.
        long componentBufferSize = (long)rowCount * (long)rowStride * mcuHeight * componentCount;
        upsampleSize = 0L;
        int blockFactor = 16;
        for (i = 0; i < state.JpegFrame.ComponentInfos.Length; i++)
        {
            ComponentInfo component = state.JpegFrame.ComponentInfos[i];
            int rows = component.VerticalSamplingFactor * rowCount;
            int columns = component.HorizontalSamplingFactor * state.McusPerRow;
            // Per component: vertical factor × rows times horizontal factor × MCUs per row, times
            // 16.
            upsampleSize += rows * columns * blockFactor;
        }
        SelneNo.Rectangle firstTile = TileLayout2.ComputeTileRectangle(firstRow, lastMcuRow, state.JpegFrame.Vmax, destination);
        SelneNo.Rectangle lastTile = TileLayout2.ComputeTileRectangle(lastRow, lastMcuRow, state.JpegFrame.Vmax, destination);
        // Spans from the first band row's tile to the last row's tile, giving the output pixel
        // area.
        SelneNo.Rectangle bounds = new SelneNo.Rectangle(firstTile.X, firstTile.Y, lastTile.Width, lastTile.Bottom - firstTile.Top);
        long pixelBufferSize, conversionBufferSize;
        pixelBufferSize = (long)bounds.Width * (long)bounds.Height * componentCount;
        conversionBufferSize = 0L;
        if (convertPixels)
        {
            SelneNo.PixelDataFormat sourceFormat = image.GetRawDataSettings().PixelDataFormat;
            // Scales the pixel buffer by target over source channel counts: 300 bytes from 3 to 4
            // channels gives 400.
            conversionBufferSize = rawDataSettings.PixelDataFormat.ChannelsCount * pixelBufferSize / sourceFormat.ChannelsCount;
        }
        return componentBufferSize + upsampleSize + pixelBufferSize + conversionBufferSize;
    }
    public void NotifyTileReady(object sender, int index, SelneNo.Rectangle bounds)
    {
    }
    public void FinishDecoding(object sender, int index)
    {
        JpegTileDecoder decoder;
        JpegTileDecoder candidate = sender as JpegTileDecoder;
        // Senders that are not a JpegTileDecoder are ignored.
        if (candidate == null)
        {
            return;
        }
        decoder = candidate;
        // Upsampling must come first, because DeliverPixels reads the upsampled arrays.
        UpsampleComponents(decoder.GetComponentData());
        DeliverPixels(decoder.GetComponentData());
    }
    protected override PixelRowExtractor CreatePixelReader(SelneNo.Rectangle source, SelneNo.Rectangle destination, int stride)
    {
        JpegTileDecoder decoder = image;
        SelneNo.PixelDataFormat sourceFormat = decoder.GetRawDataSettings().PixelDataFormat;
        int[] bitsPerChannel;
        // For 12-bit samples with more than one component, the source format is rebuilt with 8
        // bits per channel. A single component keeps its original format.
        if (decoder.GetPalette().JpegFrame.BitsPerSample == 12)
        {
            if (decoder.GetPalette().JpegFrame.ComponentInfos.Length != 1)
            {
                int i;
                bitsPerChannel = new int[sourceFormat.ChannelsCount];
                for (i = 0; i < bitsPerChannel.Length; i++)
                {
                    bitsPerChannel[i] = 8;
                }
                sourceFormat = new SelneNo.PixelDataFormat(bitsPerChannel, sourceFormat.PixelFormat, null, false);
            }
        }
        SelneNo.PixelDataFormat targetFormat = rawDataSettings.PixelDataFormat;
        pixelReader = CreatePixelReader(sourceFormat, targetFormat, source, destination, stride);
        // A 12-bit-per-pixel source or target is handled as 16-bit depth by the extractor frame.
        if (sourceFormat.BitsPerPixel == 12)
        {
            pixelReader.GetFrame().SourceBitDepth = 16;
        }
        if (targetFormat.BitsPerPixel == 12)
        {
            pixelReader.GetFrame().TargetBitDepth = 16;
        }
        return pixelReader;
    }
    private void UpsampleComponents(byte[][] components)
    {
        JpegDecodeState state = image.GetPalette();
        for (int i = 0; i < state.JpegFrame.ComponentInfos.Length; i++)
        {
            ComponentInfo component = state.JpegFrame.ComponentInfos[i];
            // Each component array is replaced by its upsampler's output for the band size.
            components[i] = component.UpSampler.Upsample(components[i], tileBounds.Width, tileBounds.Height);
        }
    }
    private void DeliverPixels(byte[][] components)
    {
        SelneNo.Rectangle sourceBounds = tileBounds;
        // tileBounds width is in bytes, so dividing by the sample stride gives the width in
        // samples.
        sourceBounds.Width /= image.GetSampleStride();
        // Bytes per pixel equals the target channel count times bytes per sample; the extracted
        // pixels cover destinationBounds.
        JpegTileLoader.TileBufferProcessor processor = new JpegTileLoader.TileBufferProcessor(CreatePixelReader(destinationBounds, sourceBounds, tileBounds.Width).ExtractChannels(components, sourceBounds), destinationBounds, rawDataSettings.PixelDataFormat.ChannelsCount * image.GetPalette().JpegFrame.BytesPerSample, partialLoader);
        TileProcessor.Process(destinationBounds, processor, (IProgressSource2)loadOptions);
    }
    private void AllocateComponentBuffers(int rowCount, int rowStride, int mcuHeight)
    {
        JpegDecodeState state = image.GetPalette();
        if (image.GetComponentData() == null)
        {
            // Created once with 10 slots and reused for later bands.
            image.SetComponentData(new byte[10][]);
        }
        int size = rowStride * mcuHeight * rowCount;
        for (int i = 0; i < state.JpegFrame.ComponentInfos.Length; i++)
        {
            byte[] buffer = image.GetComponentData()[i];
            // An existing buffer is kept when it is large enough. DataPosition is reset so each
            // band fills its buffer from the start.
            if (buffer == null || buffer.Length < size)
            {
                image.GetComponentData()[i] = new byte[size];
            }
            state.JpegFrame.ComponentInfos[i].DataPosition = 0;
        }
    }
    /// <summary>
    /// Passes a band's pixel array to the partial loader as is when the whole band is asked for,
    /// and otherwise copies out the requested sub-rectangle.
    /// </summary>
    internal sealed class TileBufferProcessor : IRegionInvalidator
    {
        private readonly byte[] pixels;
        private readonly SelneNo.Rectangle bounds;
        private readonly int bytesPerPixel;
        private readonly SelneNo.IPartialRawDataLoader loader;
        public TileBufferProcessor(byte[] pixels, SelneNo.Rectangle bounds, int bytesPerPixel, SelneNo.IPartialRawDataLoader loader)
        {
            this.pixels = pixels;
            this.bounds = bounds;
            this.bytesPerPixel = bytesPerPixel;
            this.loader = loader;
        }
        public void ProcessRegion(SelneNo.Rectangle region)
        {
            if (region.X == bounds.X && region.Y == bounds.Y && region.Width == bounds.Width && region.Height == bounds.Height)
            {
                loader.Process(region, pixels, new SelneNo.Point(region.X, region.Y), new SelneNo.Point(region.Right, region.Bottom));
                return;
            }
            // With bounds at (0, 32), width 100, a region at (10, 40) and 3 bytes per pixel, the
            // offset is (8 × 100 + 10) × 3 = 2430.
            int sourceOffset = ((region.Y - bounds.Y) * bounds.Width + (region.X - bounds.X)) * bytesPerPixel;
            int targetOffset = 0;
            int sourceStride = bounds.Width * bytesPerPixel;
            int targetStride;
            byte[] buffer;
            targetStride = region.Width * bytesPerPixel;
            buffer = new byte[region.Width * region.Height * bytesPerPixel];
            // Copies one region row per pass, advancing the source by a full band row and the
            // target by a region row.
            for (int row = 0; row < region.Height; row++)
            {
                System.Array.Copy(pixels, sourceOffset, buffer, targetOffset, targetStride);
                sourceOffset += sourceStride;
                targetOffset += targetStride;
            }
            loader.Process(region, buffer, new SelneNo.Point(region.X, region.Y), new SelneNo.Point(region.Right, region.Bottom));
        }
    }
}
