/// <summary>
/// Decodes a rectangle of a JPEG image band by band, each band being a run of MCU rows, and passes
/// the pixels to a partial raw data loader. ReadPartialRegion sets decodedArea and targetArea for
/// each band and asks the decoder to decode it. The decoder's OnTileReady callback then upsamples
/// the component buffers and writes that band through a TileBufferSink. A band that is estimated or
/// found to exceed the memory budget is halved and retried, down to a single row. A MemoryTracker
/// must be supplied through SetLoader before reading.
/// </summary>
internal sealed class TiledRasterLoader : ImageLoaderBase3<JpegDecoder> {
    /// <summary>
    /// Band in decoder buffer coordinates: x 0, width stride and the rows of the current band; the
    /// callback reads it.
    /// </summary>
    private SelneNo.Rectangle decodedArea;
    private SelneNo.Rectangle targetArea;
    private TileBuffer tileBuffer;
    private readonly SelneNo.LoadOptions loadOptions;
    private MemoryTracker memoryTracker;
    public TiledRasterLoader(JpegDecoder decoder, SelneNo.IPartialRawDataLoader partialLoader, SelneNo.RawDataSettings rawSettings, IImageSource imageSource, SelneNo.LoadOptions options) : base(decoder, partialLoader, rawSettings, imageSource, options) {
        loadOptions = options;
    }
    public MemoryTracker GetLoader() {
        return memoryTracker;
    }
    public void SetLoader(MemoryTracker tracker) {
        memoryTracker = tracker;
    }
    public override void ReadPartialRegion(SelneNo.Rectangle area) {
        try {
            int lastRow;
            JpegDecodingContext context = Source.GetDataContainer();
            int rowHeight, firstRow, rowCount, top, bottom, budget, index, stride, maxRow;
            SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
            // The source stream stays locked for the whole read, since it is rewound and decoded
            // here; the listener registered next is removed in finally.
            lock (context.GetSource().SyncRoot) {
                context.GetSource().ResetPosition();
                Source.AddListener(this);
                Source.DecodeFrame(context.GetSource(), area, -1, -1, -1, false);
                Source.ConfigureRowLength();
                // Clips the request to the image size from the scan header.
                area = SelneNo.Rectangle.Intersect(new SelneNo.Rectangle(0, 0, (int)context.GetScanHeader().GetWidth(), (int)context.GetScanHeader().GetHeight()), area);
                stride = MathHelper.RoundUpToMultiple(context.GetScanHeader().GetWidth(), 8 * context.GetScanHeader().GetMaxHorizontalSampling()) * Source.GetPassCount();
                // One band row is 8 lines times the largest vertical sampling factor, e.g. 16 for
                // a factor of 2; firstRow uses integer division, so top 20 falls in row 1.
                rowHeight = 8 * context.GetScanHeader().GetMaxVerticalSampling();
                int lastImageRow = MathHelper.CeilingDivide(context.GetScanHeader().GetHeight(), rowHeight) - 1;
                top = area.Top;
                bottom = area.Bottom;
                firstRow = area.Top / rowHeight;
                lastRow = MathHelper.CeilingDivide(area.Bottom, rowHeight) - 1;
                maxRow = lastRow;
                rowCount = lastRow - firstRow + 1;
                SelneNo.Rectangle band;
                band = default(SelneNo.Rectangle);
                while (top < area.Bottom) {
                    if (monitor != null && monitor.IsInterrupted) {
                        throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
                    }
                    try {
                        band.Left = area.Left;
                        band.Top = top;
                        band.Width = area.Width;
                        band.Height = bottom - top;
                        // The budget is half the tracker's size for this loader, bounded by the
                        // largest allowed allocation. A band over budget is refused by throwing
                        // the same exception a real allocation failure would, unless it is a
                        // single row.
                        budget = (int)GetLoader().GetItemSize(this) / 2;
                        budget = MemoryTracker.MinPositive(budget, ArrayCopier.GetMaxAllocationSize());
                        if (budget > 0 && EstimateMemory(firstRow, lastRow, lastImageRow, stride, rowHeight, band) > budget && firstRow != lastRow) {
                            throw new System.OutOfMemoryException();
                        }
                        decodedArea = new SelneNo.Rectangle(0, firstRow * rowHeight, stride, rowCount * rowHeight);
                        targetArea = band;
                        PrepareComponentBuffers(rowCount, stride, rowHeight);
                        Source.DecodeRegion(firstRow, lastRow, lastImageRow, band);
                        GetLoader().Collect();
                    } catch (System.OutOfMemoryException) {
                        // Buffers are dropped so PrepareComponentBuffers allocates fresh ones for
                        // the smaller band.
                        if (Source.GetComponentData() != null) {
                            for (index = 0; index < context.GetScanHeader().GetComponents().Length; index++) {
                                Source.GetComponentData()[index] = null;
                            }
                        }
                        if (rowCount > 1) {
                            rowCount >>= 1;
                            lastRow = firstRow + rowCount - 1;
                            bottom = System.Math.Min((lastRow + 1) * rowHeight, area.Bottom);
                            continue;
                        }
                        throw;
                    }
                    top = bottom;
                    if (top < area.Bottom) {
                        firstRow = top / rowHeight;
                        lastRow = firstRow + rowCount - 1;
                        if (lastRow > maxRow) {
                            lastRow = maxRow;
                            rowCount = maxRow - firstRow + 1;
                        }
                        bottom = System.Math.Min((lastRow + 1) * rowHeight, area.Bottom);
                    }
                }
                return;
            }
        } finally {
            // Runs on success, on interruption and on a rethrown failure: it detaches the
            // listener, clears the pool and drops this loader's tracker entry.
            Source.RemoveListener(this);
            BufferPool.Clear();
            GetLoader().RemoveItemByKey(this);
            GetLoader().Collect();
        }
    }
    /// <summary>
    /// Sums four byte counts: component buffers, a per-component term of 16 bytes per block, the
    /// converted output region and, when conversion is needed, a copy scaled by the ratio of target
    /// to source channel counts.
    /// </summary>
    private long EstimateMemory(int firstRow, int lastRow, int lastImageRow, int stride, int rowHeight, SelneNo.Rectangle band) {
        JpegDecodingContext context = Source.GetDataContainer();
        int index;
        long upsampleSize;
        int rows = lastRow - firstRow + 1;
        int componentCount = context.GetScanHeader().GetComponents().Length;
        long convertedSize, conversionSize;
        // E.g. 2 rows, stride 112, row height 16 and 3 components give 10752 bytes.
        long bufferSize = (long)rows * stride * rowHeight * componentCount;
        upsampleSize = 0L;
        int bytesPerCoefficient = 16;
        int blockWidth, blockHeight;
        for (index = 0; index < context.GetScanHeader().GetComponents().Length; index++) {
            NibbleRecord component = context.GetScanHeader().GetComponents()[index];
            blockWidth = component.NibblesLow() * rows;
            blockHeight = component.NibblesHigh() * context.GetRestartInterval();
            upsampleSize += blockWidth * blockHeight * bytesPerCoefficient;
        }
        SelneNo.PixelDataFormat sourceFormat;
        // The output region spans from the first band row's rectangle to the bottom of the last
        // band row's rectangle.
        SelneNo.Rectangle firstBand = RectangleSplitter.SplitRectangle(firstRow, lastImageRow, context.GetScanHeader().GetMaxVerticalSampling(), band);
        SelneNo.Rectangle lastBand = RectangleSplitter.SplitRectangle(lastRow, lastImageRow, context.GetScanHeader().GetMaxVerticalSampling(), band);
        SelneNo.Rectangle region = new SelneNo.Rectangle(firstBand.X, firstBand.Y, lastBand.Width, lastBand.Bottom - firstBand.Top);
        convertedSize = (long)region.Width * region.Height * componentCount;
        conversionSize = 0L;
        if (NeedsConversion) {
            sourceFormat = Source.GetRawDataSettings().PixelDataFormat;
            conversionSize = RawSettings.PixelDataFormat.ChannelsCount * convertedSize / sourceFormat.ChannelsCount;
        }
        return bufferSize + upsampleSize + convertedSize + conversionSize;
    }
    public void OnTileProgress(object sender, int pass, SelneNo.Rectangle area) {
    }
    /// <summary>
    /// Ignores senders that are not a JpegDecoder; otherwise it upsamples the band just decoded in
    /// place and writes it out.
    /// </summary>
    public void OnTileReady(object sender, int pass) {
        JpegDecoder decoder = sender as JpegDecoder;
        if (decoder == null) {
            return;
        }
        UpsampleComponents(decoder.GetComponentData());
        WriteDecodedData(decoder.GetComponentData());
    }
    protected override TileBuffer CreateScanlineReader(SelneNo.Rectangle sourceArea, SelneNo.Rectangle destinationArea, int stride) {
        JpegDecoder decoder = Source;
        SelneNo.PixelDataFormat sourceFormat = decoder.GetRawDataSettings().PixelDataFormat;
        int[] bitsPerChannel;
        int channel;
        // Multi-component 12-bit data is described as 8 bits per channel on the source side.
        if (decoder.GetDataContainer().GetScanHeader().GetPrecision() == 12 && decoder.GetDataContainer().GetScanHeader().GetComponents().Length != 1) {
            bitsPerChannel = new int[sourceFormat.ChannelsCount];
            for (channel = 0; channel < bitsPerChannel.Length; channel++) {
                bitsPerChannel[channel] = 8;
            }
            sourceFormat = new SelneNo.PixelDataFormat(bitsPerChannel, sourceFormat.PixelFormat, null, false);
        }
        SelneNo.PixelDataFormat targetFormat = RawSettings.PixelDataFormat;
        tileBuffer = CreateScanlineReader(sourceFormat, targetFormat, sourceArea, destinationArea, stride);
        if (sourceFormat.BitsPerPixel == 12) {
            tileBuffer.GetFrame().InputBitDepth = 16;
        }
        if (targetFormat.BitsPerPixel == 12) {
            tileBuffer.GetFrame().OutputBitDepth = 16;
        }
        return tileBuffer;
    }
    private void UpsampleComponents(byte[][] componentData) {
        JpegDecodingContext context = Source.GetDataContainer();
        for (int index = 0; index < context.GetScanHeader().GetComponents().Length; index++) {
            NibbleRecord component = context.GetScanHeader().GetComponents()[index];
            // Each component array is replaced by its upsampled copy, sized to decodedArea.
            componentData[index] = component.ParentLink().Upsample(componentData[index], decodedArea.Width, decodedArea.Height);
        }
    }
    private void WriteDecodedData(byte[][] componentData) {
        SelneNo.Rectangle sourceArea = decodedArea;
        // The stride covers every pass, so dividing by the pass count gives the width of one pass
        // as the source width.
        sourceArea.Width /= Source.GetPassCount();
        // Bytes per pixel are channels times bytes per sample; the tiler then processes the target
        // area through the sink.
        TileBufferSink sink = new TileBufferSink(CreateScanlineReader(targetArea, sourceArea, decodedArea.Width).GetBytes(componentData, sourceArea), targetArea, RawSettings.PixelDataFormat.ChannelsCount * Source.GetDataContainer().GetScanHeader().GetBytesPerSample(), PartialLoader);
        RectangleTiler.ProcessRegion(targetArea, sink, loadOptions);
    }
    private void PrepareComponentBuffers(int rowCount, int stride, int rowHeight) {
        JpegDecodingContext context = Source.GetDataContainer();
        if (Source.GetComponentData() == null) {
            // A ten-slot component array is created on first use and reused for later bands.
            Source.SetComponentData(new byte[10][]);
        }
        int size = stride * rowHeight * rowCount;
        for (int index = 0; index < context.GetScanHeader().GetComponents().Length; index++) {
            byte[] buffer = Source.GetComponentData()[index];
            // Buffers only grow; e.g. stride 112, row height 16 and 4 rows need 7168 bytes, so a
            // larger buffer from an earlier band is kept.
            if (buffer == null || buffer.Length < size) {
                Source.GetComponentData()[index] = new byte[size];
            }
            context.GetScanHeader().GetComponents()[index].SetMarginTop(0);
        }
    }
    /// <summary>
    /// Holds one decoded band in image layout, packed at bytesPerPixel, and hands rectangles of it
    /// to the partial loader.
    /// </summary>
    internal sealed class TileBufferSink : IPixelSource {
        private readonly byte[] data;
        private readonly SelneNo.Rectangle region;
        private readonly int bytesPerPixel;
        private readonly SelneNo.IPartialRawDataLoader loader;
        public TileBufferSink(byte[] buffer, SelneNo.Rectangle area, int pixelSize, SelneNo.IPartialRawDataLoader partialLoader) {
            data = buffer;
            region = area;
            bytesPerPixel = pixelSize;
            loader = partialLoader;
        }
        public void WriteRegion(SelneNo.Rectangle area) {
            // A request for the whole band passes the buffer itself without copying.
            if (area.X == region.X && area.Y == region.Y && area.Width == region.Width && area.Height == region.Height) {
                loader.Process(area, data, new SelneNo.Point(area.X, area.Y), new SelneNo.Point(area.Right, area.Bottom));
                return;
            }
            // Otherwise the sub-rectangle is copied row by row; e.g. a band at (0,0) 100 wide with
            // 3 bytes per pixel and an area at (10,2) starts at offset 630 and steps 300 bytes per
            // row. The area must lie inside the band.
            int sourceOffset = ((area.Y - region.Y) * region.Width + (area.X - region.X)) * bytesPerPixel;
            int targetOffset = 0;
            int sourceStride = region.Width * bytesPerPixel;
            int rowLength = area.Width * bytesPerPixel;
            byte[] buffer = new byte[area.Width * area.Height * bytesPerPixel];
            for (int row = 0; row < area.Height; row++) {
                System.Array.Copy(data, sourceOffset, buffer, targetOffset, rowLength);
                sourceOffset += sourceStride;
                targetOffset += rowLength;
            }
            loader.Process(area, buffer, new SelneNo.Point(area.X, area.Y), new SelneNo.Point(area.Right, area.Bottom));
        }
    }
}
