internal sealed partial class JpegRawDataLoader : IPartialLoadState, IRegionLoader, SelneNo.IPartialRawDataLoader, System.IDisposable, IDisposableRaster
{
    /// <summary>
    /// Supplies the channel bits and channel count read by ProcessRows and CompleteBlockRows.
    /// </summary>
    private readonly SelneNo.PixelDataFormat pixelDataFormat;
    private readonly JpegEncoder encoder;
    /// <summary>
    /// Compared with width × height to detect the end of a pass; ResetCounters clears it.
    /// </summary>
    private int processedPixels;
    /// <summary>
    /// Subtracted from every block index computed in CompleteBlockRows.
    /// </summary>
    private int pixelOffset;
    /// <summary>
    /// Rows already handed to the encoder in the current pass. It grows by at most rowCount × 8 per
    /// CompleteBlockRows call.
    /// </summary>
    private int encodedRows;
    private SelneNo.Rectangle imageBounds;
    private readonly SelneNo.Point offset;
    private readonly SelneNo.Rectangle sourceBounds;
    /// <summary>
    /// Holds the whole image when rows must be replayed once per pass. It is allocated on first
    /// use.
    /// </summary>
    private System.Collections.Generic.IList<byte> buffer;
    private int bufferedBytes;
    /// <summary>
    /// Increments when a pass finishes; ProcessRows does nothing once it reaches the encoder's
    /// loaded count.
    /// </summary>
    private int passIndex;
    /// <summary>
    /// Null until SetComplete is first called; GetValueOrDefault treats null as false.
    /// </summary>
    private System.Nullable<bool> isComplete;
    private MemoryTracker rawDataHandler;

    public JpegRawDataLoader(BigEndianWriter3 writer, SelneNo.ImageOptions.JpegOptions options, SelneNo.Rectangle sourceBounds, SelneNo.Rectangle destinationBounds, SelneNo.PixelDataFormat pixelDataFormat)
    {
        this.pixelDataFormat = pixelDataFormat;
        this.sourceBounds = sourceBounds;
        // A destination at (10, 20) gives offset (-10, -20).
        offset = new SelneNo.Point(-destinationBounds.X, -destinationBounds.Y);
        // The encoder always works on a rectangle at the origin with the destination's size.
        SelneNo.Rectangle bounds = new SelneNo.Rectangle(SelneNo.Point.Empty, destinationBounds.Size);
        imageBounds = bounds;
        // Null options are replaced with default JpegOptions.
        JpegEncoder jpegEncoder = new JpegEncoder(bounds, options ?? new SelneNo.ImageOptions.JpegOptions(), writer, pixelDataFormat);
        encoder = jpegEncoder;
    }

    public int GetLoadedCount()
    {
        if (!IsComplete())
        {
            return encoder.GetLoadedCount();
        }

        // Once complete, the count is reported as 1 regardless of the encoder's value.
        return 1;
    }

    public SelneNo.Rectangle GetBounds()
    {
        return encoder.GetBounds();
    }

    public bool IsComplete()
    {
        return isComplete.GetValueOrDefault();
    }

    public void SetComplete(bool value)
    {
        // Only the first call takes effect, so SetComplete(true) followed by SetComplete(false)
        // stays true.
        if (!isComplete.HasValue)
        {
            isComplete = new System.Nullable<bool>(value);
        }
    }

    public MemoryTracker GetRawDataHandler()
    {
        return rawDataHandler;
    }

    public void SetRawDataHandler(MemoryTracker value)
    {
        rawDataHandler = value;
    }

    public void Dispose()
    {
        // The buffer is disposed only if it implements IDisposable; the null-conditional call
        // skips a null buffer.
        encoder.Dispose();
        (buffer as System.IDisposable)?.Dispose();
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions)
    {
        // loadOptions is ignored.
        Process(rectangle, data, start, end);
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
    {
        // When complete with more than one loaded pass, rows are collected into a full-image
        // buffer first. Otherwise each rectangle goes straight to ProcessRows.
        if (IsComplete() && encoder.GetLoadedCount() > 1)
        {
            int stride, row;
            int componentCount = encoder.GetComponentBlocks().Length;
            stride = GetBounds().Width * componentCount;
            if (buffer == null)
            {
                // For width 100 with 3 components, stride is 300, and a height of 50 gives 15000
                // bytes.
                buffer = GetRawDataHandler().byaj(stride * GetBounds().Height, true, 0, PixelOrder.FlatArray);
            }

            System.Collections.Generic.IList<byte> target = buffer;
            int sourceOffset = 0;
            int rowLength = rectangle.Width * componentCount;
            int pass, line, lineOffset;
            byte[] lineBuffer;
            for (row = rectangle.Y; row < rectangle.Bottom; row++)
            {
                // With X = 10, row 2, 3 components and stride 300, rows land at offset 30 + 600 =
                // 630.
                int targetOffset = rectangle.X * componentCount + row * stride;
                ArrayCopier.ymv(data, (long)sourceOffset, target, (long)targetOffset, (long)rowLength);
                sourceOffset += rowLength;
                bufferedBytes += rowLength;
            }

            // Encoding starts only when the buffered byte count equals the buffer size. The whole
            // buffer is then replayed once per pass as one-row rectangles.
            if (bufferedBytes == target.Count)
            {
                lineBuffer = new byte[stride];
                for (pass = 0; pass < encoder.GetLoadedCount(); pass++)
                {
                    SelneNo.Rectangle lineRectangle = GetBounds();
                    lineRectangle.Height = 1;
                    line = 0;
                    lineOffset = 0;
                    while (line < GetBounds().Height)
                    {
                        ArrayCopier.ymv(target, (long)lineOffset, lineBuffer, 0L, (long)stride);
                        ProcessRows(lineRectangle, lineBuffer, lineRectangle.Location, lineRectangle.GetEndPoint());
                        lineRectangle.Y++;
                        line++;
                        lineOffset += stride;
                    }
                }

                return;
            }
        }
        else
        {
            ProcessRows(rectangle, data, start, end);
        }
    }

    private unsafe void ProcessRows(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
    {
        JpegRawDataLoader.DecodeState state = new JpegRawDataLoader.DecodeState();
        state.owner = this;
        state.rectangle = rectangle;
        // Guards against calls after every pass is done.
        if (passIndex >= encoder.GetLoadedCount())
        {
            return;
        }

        state.totalPixels = imageBounds.Width * imageBounds.Height;
        state.encoder = encoder;
        // Width × block-row step × 8. For width 100 and step 2 this is 1600.
        state.blockRowStride = imageBounds.Width * state.encoder.GetBlockRowStep() * 8;
        // blmp() × 8 is used as the row stride, and startOffset multiplies it by the rectangle's
        // top row.
        state.rowStride = state.encoder.GetFrame().blmp() * 8;
        state.componentBlocks = state.encoder.GetComponentBlocks();
        state.startOffset = state.rectangle.Top * state.rowStride;
        state.channelBits = pixelDataFormat.ChannelBits;
        state.channelsCount = pixelDataFormat.ChannelsCount;
        state.interruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        // Decoding runs through the state.dimv callback, which receives the DecodeState filled in
        // above.
        NativeMemory.cpqk(data, (byte[])null, new NativeMemory.BytePairAction(state.dimv));
        // A full pass advances passIndex and clears the counters for the next pass.
        if (processedPixels == state.totalPixels)
        {
            passIndex++;
            ResetCounters();
        }
    }

    private void CompleteBlockRows(bool padRows)
    {
        JpegEncoder jpegEncoder = encoder;
        int target, channel, padChannel, blockWidth, rowCount, source, row, column, copyLength, copyTarget, padRow;
        int height = imageBounds.Height;
        // Near the bottom the row count is trimmed: height 100, 96 encoded rows and step 1 give 96
        // + 8 > 100, so rowCount is 4.
        rowCount = encodedRows + jpegEncoder.GetBlockRowStep() * 8 > height ? height - encodedRows : jpegEncoder.GetBlockRowStep();
        if (padRows)
        {
            short[][] blocks;
            // Continuing that example, lastRow = min(100, 96 + 32) = 100.
            int lastRow = System.Math.Min(imageBounds.Height, encodedRows + rowCount * 8);
            int firstRow = encodedRows;
            blockWidth = jpegEncoder.GetFrame().blmp() * 8;
            target = firstRow * blockWidth - pixelOffset + imageBounds.Right;
            // source points at the last real column of the first row; target points at the first
            // padding column after it.
            source = firstRow * blockWidth + imageBounds.Right - 1 - pixelOffset;
            int channelsCount = pixelDataFormat.ChannelsCount;
            blocks = jpegEncoder.GetComponentBlocks();
            for (row = firstRow; row < lastRow; row++)
            {
                for (column = imageBounds.Right; column < blockWidth; column++)
                {
                    for (channel = 0; channel < channelsCount; channel++)
                    {
                        // Each padding column receives a copy of the last real column's sample in
                        // every channel.
                        blocks[channel][target] = blocks[channel][source];
                    }

                    target++;
                }

                // The inner loop moved target by blockWidth − Right, so adding Right puts both
                // target and source exactly one blockWidth further on.
                target += imageBounds.Right;
                source += blockWidth;
            }

            encodedRows += System.Math.Min(imageBounds.Height, rowCount * 8);
            // After the final pixel of the pass, the last real row is copied into every row from
            // Bottom up to bllv() × 8.
            if (processedPixels == imageBounds.Width * imageBounds.Height)
            {
                int lastRowOffset = (imageBounds.Bottom - 1) * 8 * jpegEncoder.GetFrame().blmp() - pixelOffset;
                copyLength = 8 * jpegEncoder.GetFrame().blmp();
                copyTarget = imageBounds.Bottom * copyLength - pixelOffset;
                int paddedHeight = jpegEncoder.GetFrame().bllv() * 8;
                for (padRow = imageBounds.Bottom; padRow < paddedHeight; padRow++)
                {
                    for (padChannel = 0; padChannel < pixelDataFormat.ChannelsCount; padChannel++)
                    {
                        System.Array.Copy(jpegEncoder.GetComponentBlocks()[padChannel], lastRowOffset, jpegEncoder.GetComponentBlocks()[padChannel], copyTarget, copyLength);
                    }

                    copyTarget += copyLength;
                }
            }
        }
        else
        {
            encodedRows += System.Math.Min(imageBounds.Height, rowCount * 8);
        }

        // Encoding follows in both branches once encodedRows has been advanced.
        EncodeNext();
    }

    private void EncodeNext()
    {
        JpegEncoder jpegEncoder = encoder;
        // EncodeNextRows is skipped only when TryWriteQuantTables returns true and optimizer
        // settings exist.
        if (jpegEncoder.TryWriteQuantTables() && jpegEncoder.HasOptimizerSettings())
        {
            return;
        }

        jpegEncoder.EncodeNextRows();
    }

    private void ResetCounters()
    {
        // Clears all three counters together at the start of each new pass.
        processedPixels = pixelOffset = encodedRows = 0;
    }

    private sealed partial class DecodeState
    {
        /// <summary>
        /// ProcessRows fills these fields before handing the state to the native callback; owner
        /// gives the callback access back to the loader.
        /// </summary>
        public SelneNo.Multithreading.IInterruptMonitor interruptMonitor;
        public int[] channelBits;
        public short[][] componentBlocks;
        public int startOffset;
        public int rowStride;
        public JpegRawDataLoader owner;
        public SelneNo.Rectangle rectangle;
        public int channelsCount;
        public int blockRowStride;
        public int totalPixels;
        public JpegEncoder encoder;
    }
}
