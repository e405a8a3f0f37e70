using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.Multithreading;

/// <summary>
/// Represents jpeg scanner.
/// </summary>
internal sealed partial class RasterPartialLoader : IPartialRowLoader, IBoundedRawDataLoader, IPartialRawDataLoader, IDisposable, IPixelSource
{
    /// <summary>
    /// The source image pixel format.
    /// </summary>
    private readonly PixelDataFormat pixelDataFormat;

    /// <summary>
    /// The jpeg scanner
    /// </summary>
    private readonly JpegEncoder2 scanner;

    /// <summary>
    /// The available notified rectangle area
    /// </summary>
    private int notifiedArea;

    /// <summary>
    /// The cached horizontal offset
    /// </summary>
    private int horizontalOffset;

    /// <summary>
    /// The scan offset
    /// </summary>
    private int scanOffset;

    /// <summary>
    /// Destination image rectangle.
    /// </summary>
    private Rectangle destination;

    /// <summary>
    /// The delta offset
    /// </summary>
    private readonly Point deltaOffset;

    /// <summary>
    /// The source image rectangle.
    /// </summary>
    private readonly Rectangle sourceRectangle;

    /// <summary>
    /// The conversion buffer
    /// </summary>
    private IList<byte> conversionBuffer;

    /// <summary>
    /// Already notified row area.
    /// </summary>
    private int notifiedRowArea;

    /// <summary>
    /// Notified full rows.
    /// </summary>
    private int notifiedRows;

    /// <summary>
    /// Flag indicating whether image partial process required.
    /// </summary>
    private bool? partialProcess;

    /// <summary>
    /// The memory manager
    /// </summary>
    private BufferPool2 memoryManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterPartialLoader"/> class.
    /// </summary>
    /// <param name="loadContext">Image loading context.</param>
    /// <param name="options">Jpeg loading options.</param>
    /// <param name="source">Source image rectangle.</param>
    /// <param name="destination">Destination bitmap rectangle.</param>
    /// <param name="pixelDataFormat">The source image pixel format.</param>
    public RasterPartialLoader(BigEndianStreamWriter loadContext, JpegOptions options, Rectangle source, Rectangle destination, PixelDataFormat pixelDataFormat)
    {
        this.pixelDataFormat = pixelDataFormat;
        sourceRectangle = source;
        // Negating the destination origin gives the offset that moves destination coordinates back
        // to a zero-based frame.
        deltaOffset = new Point(-destination.X, -destination.Y);
        // The scanner only ever sees a zero-based rectangle of the destination's size, so all scan
        // offsets below start at row 0.
        this.destination = new Rectangle(Point.Empty, destination.Size);
        // A null options argument is replaced with default jpeg options.
        scanner = new JpegEncoder2(this.destination, options ?? new JpegOptions(), loadContext, pixelDataFormat);
    }

    public int GetRowCount()
    {
        // Once the completion flag is set this loader reports a single row, whatever the scanner
        // reports.
        if (IsLoadingComplete())
        {
            return 1;
        }
        return scanner.GetRowCount();
    }

    public Rectangle GetRawBounds()
    {
        return scanner.GetRawBounds();
    }

    public bool IsLoadingComplete()
    {
        // A flag that was never set counts as not complete.
        return partialProcess ?? false;
    }

    public void SetLoadingComplete(bool value)
    {
        // Only the first call takes effect; later calls never change a value that is already set.
        if ((partialProcess == null))
        {
            partialProcess = value;
        }
    }

    public BufferPool2 MemoryMgr
    {
        get
        {
            return memoryManager;
        }
        set
        {
            memoryManager = value;
        }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        scanner.Dispose();
        // The pooled buffer is disposed only if the list the pool handed out implements
        // IDisposable.
        if (conversionBuffer is IDisposable d)
        {
            d.Dispose();
        }
    }

    /// <summary>
    /// Processes the specified rectangle and data.
    /// </summary> 
    /// <param name="rectangle">The rectangle.</param> 
    /// <param name="data">The data.</param>
    /// <param name="sourcePoint">The source point.</param> 
    /// <param name="destPoint">The destination point.</param> 
    /// <param name="loadOptions">The load options.</param>
    public void Process(Rectangle rectangle, byte[] data, Point sourcePoint, Point destPoint, LoadOptions loadOptions)
    {
        Process(rectangle, data, sourcePoint, destPoint);
    }

    /// <summary>
    /// Processes the specified rectangle and data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="data">The data.</param>
    /// <param name="sourcePoint">The source point.</param>
    /// <param name="destPoint">The destination point.</param>
    public void Process(Rectangle rectangle, byte[] data, Point sourcePoint, Point destPoint)
    {
        // With the flag set and more than one scanner row, incoming rectangles are gathered into
        // one full-image buffer and replayed once it is full; otherwise each rectangle is decoded
        // straight away.
        if (IsLoadingComplete() && scanner.GetRowCount() > 1)
        {
            // The channel count is the number of coefficient planes.
            int channelCount = scanner.GetCoefficients().Length;
            var sourceLine = GetRawBounds().Width * channelCount;
            if (conversionBuffer == null)
            {
                // Allocated once, lazily, for the whole raw bounds, so MemoryMgr must be set
                // before the first buffered call; e.g. width 100 with 3 channels gives a 300-byte
                // line, and 50 rows give 15000 bytes.
                conversionBuffer = MemoryMgr.Allocate(sourceLine * GetRawBounds().Height, true, 0, BufferStorage.FlatArray);
            }

            var dataBuffer = conversionBuffer;
            var pos = 0;
            var lineLength = rectangle.Width * channelCount;
            for (var y = rectangle.Y; y < rectangle.Bottom; y++)
            {
                // Byte offset of column rectangle.X in row y; e.g. X 10, y 2, 3 channels and a
                // 300-byte line give 630.
                var sourceOffset = (rectangle.X * channelCount) + (y * sourceLine);
                ArrayUtils.CopyBytes(data, pos, dataBuffer, sourceOffset, lineLength);

                // increment buffer pos
                pos += lineLength;
                // Every copied byte is counted, so rectangles that overlap are counted twice; the
                // replay starts only when the count equals the buffer size exactly.
                notifiedRowArea += lineLength;
            }

            // check are all rows filled
            if (notifiedRowArea == dataBuffer.Count)
            {
                // One scratch row is reused for every replayed row.
                var scaledLine = new byte[sourceLine];

                // The whole buffered image is replayed scanner.GetRowCount() times, one row at a
                // time.
                for (int channel = 0; channel < scanner.GetRowCount(); channel++)
                {
                    var region = GetRawBounds();
                    region.Height = 1;

                    // The region moves down one row while the offset advances one full source
                    // line.
                    for (int i = 0, offset = 0; i < GetRawBounds().Height; i++, region.Y++, offset += sourceLine)
                    {
                        // Copy row data
                        ArrayUtils.CopyBytes(dataBuffer, offset, scaledLine, 0, sourceLine);
                        ProcessRegion(region, scaledLine, region.Location, region.GetEndPoint());
                    }
                }
            }
        }
        else
        {
            ProcessRegion(rectangle, data, sourcePoint, destPoint);
        }
    }

    /// <summary>
    /// Processes the specified rectangle and data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="data">The data.</param>
    /// <param name="sourcePoint">The source point.</param>
    /// <param name="destPoint">The destination point.</param>
    private void ProcessRegion(Rectangle rectangle, byte[] data, Point sourcePoint, Point destPoint)
    {
        var context = new RenderContext();
        context.owner = this;
        context.region = rectangle;
        // After as many completed passes as the scanner has rows, further regions are ignored.
        if (notifiedRows >= scanner.GetRowCount())
        {
            return;
        }

        context.pixelCount = destination.Width * destination.Height;
        context.scanner = scanner;
        // Bit stride is the destination width times the block width times 8.
        context.bitStride = destination.Width * context.scanner.GetBlockWidth() * 8;
        // Coefficient samples per row are blocks per line times 8; e.g. 10 blocks give 80, and a
        // region top of 3 starts at sample 240.
        context.rowStride = context.scanner.GetFrameContext().GetBlocksPerLine() * 8;
        context.coefficients = context.scanner.GetCoefficients();
        context.rowStart = context.region.Top * context.rowStride;
        context.channelBits = pixelDataFormat.ChannelBits;
        context.channelCount = pixelDataFormat.ChannelsCount;
        context.InterruptMonitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;

        // decode the data
        NativeMemory.UseBytePointers(data, null, new NativeMemory.BytePointerAction(context.ProcessScanlines));

        // A pass is complete when the notified area covers every destination pixel; it is counted
        // and the scan state is cleared for the next pass.
        if (notifiedArea == context.pixelCount)
        {
            this.notifiedRows++;
            ResetScanState();
        }
    }

    /// <summary>
    /// Completes the processed scanlines.
    /// </summary>
    /// <param name="singleScanline">Flag indicating whether operation was complete.</param>
    private void CompleteScanlines(bool singleScanline)
    {
        JpegEncoder2 backup = this.scanner;
        int resultHeight = this.destination.Height;

        // Near the bottom only the remaining rows are used; e.g. height 100, offset 96 and block
        // width 1 give 96 + 8 > 100, so 4.
        int tempHeight = this.scanOffset + backup.GetBlockWidth() * 8 > resultHeight
            ? resultHeight - this.scanOffset
            : backup.GetBlockWidth();

        if (singleScanline)
        {
            int height = Math.Min(this.destination.Height, this.scanOffset + tempHeight * 8);

            int step = backup.GetFrameContext().GetBlocksPerLine() * 8;

            short[][] channels = backup.GetCoefficients();
            for (int i = this.scanOffset; i < height; i++)
            {
                // For row i, from is the first padding column right of the destination and to is
                // its last real column.
                int from = i * step - this.horizontalOffset + this.destination.Right, to = i * step + this.destination.Right - 1 - this.horizontalOffset;
                int channelCount = this.pixelDataFormat.ChannelsCount;

                // The last real column is copied into every padding column up to the row stride,
                // in all channels.
                for (int n = this.destination.Right; n < step; n++)
                {
                    for (int j = 0; j < channelCount; j++)
                    {
                        channels[j][from] = channels[j][to];
                    }

                    from++;
                }
            }

            // The scan offset advances by the step height, capped at the destination height.
            this.scanOffset += Math.Min(this.destination.Height, tempHeight * 8);

            // Once the whole destination is notified, the rows below the bottom, up to the
            // block-padded height, are filled with copies of the last real row.
            if (this.notifiedArea == this.destination.Width * this.destination.Height)
            {
                int off = ((this.destination.Bottom - 1) * 8 * backup.GetFrameContext().GetBlocksPerLine()) -
                          this.horizontalOffset;
                int len = 8 * backup.GetFrameContext().GetBlocksPerLine();
                int to = (this.destination.Bottom * len) - this.horizontalOffset;

                // Padded height is blocks per column times 8.
                int heightWithMcu = backup.GetFrameContext().GetBlocksPerColumn() * 8;
                for (int y = this.destination.Bottom; y < heightWithMcu; y++)
                {
                    for (int i = 0; i < this.pixelDataFormat.ChannelsCount; i++)
                    {
                        Array.Copy(backup.GetCoefficients()[i], off, backup.GetCoefficients()[i], to, len);
                    }

                    to += len;
                }
            }
        }
        else
        {
            this.scanOffset += Math.Min(this.destination.Height, tempHeight * 8);
        }

        // Scans run after both branches.
        ProcessScansIfNeeded();
    }
    
    /// <summary>
    /// Processes the scans unless the tables are built and rate-distortion settings are present.
    /// </summary>
    private void ProcessScansIfNeeded()
    {
        var backup = this.scanner;
        // TryBuildTables is always called; the scans are skipped only when it succeeds and
        // rate-distortion settings are present.
        if (backup.TryBuildTables() && backup.HasRdOptSettings())
        {
            return;
        }

        backup.ProcessScans();
    }

    /// <summary>
    /// Resets the scan state.
    /// </summary>
    private void ResetScanState()
    {
        // The offset, the notified area and the horizontal offset are cleared together.
        this.scanOffset = this.notifiedArea = this.horizontalOffset = 0;
    }

    private sealed partial class RenderContext
    {
        public IInterruptMonitor InterruptMonitor;
        public int[] channelBits;
        public short[][] coefficients;
        public int rowStart;
        public int rowStride;
        public RasterPartialLoader owner;
        public Rectangle region;
        public int channelCount;
        public int bitStride;
        public int pixelCount;
        public JpegEncoder2 scanner;
    }
}
