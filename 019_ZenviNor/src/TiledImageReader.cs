/*
 * Collects image rows into a pixel buffer and emits them as PNG image data through a
 * CompressedImageWriter on the given stream. WriteRegion copies each region into the buffer and
 * keeps a running byte position across calls. Depending on the settings, rows go out one at a time
 * as they complete, all at once when the last byte arrives, or as seven interlaced passes at the
 * end. GetValue and SetValue save and restore that position together with the writer's own state,
 * and disposal frees the pixel buffer.
 */
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed partial class TiledImageReader : DisposableObject, IRenderOptions2, IValueHolder
{
    /// <summary>
    /// When true, non-interlaced output waits until every byte has arrived instead of writing rows
    /// as they complete.
    /// </summary>
    private readonly bool bufferWholeImage;
    private readonly PngSaveSettings settings;
    private readonly CompressedImageWriter writer;
    private readonly CacheNode cacheNode;
    private PixelBuffer8<byte> pixelBuffer;
    private Rectangle bounds;
    /// <summary>
    /// Bytes received so far across all WriteRegion calls, compared against the total to detect the
    /// last region.
    /// </summary>
    private long position;

    public TiledImageReader(Stream stream, PngSaveSettings settings, bool bufferWholeImage, CacheNode cacheNode)
    {
        this.settings = settings;
        this.bufferWholeImage = bufferWholeImage;
        this.cacheNode = cacheNode;
        // Width and height come from the settings' GetGamma and GetPixelWidth values, truncated to
        // int.
        bounds = new Rectangle(default(Point), new Size((int)this.settings.GetGamma(), (int)this.settings.GetPixelWidth()));
        writer = new CompressedImageWriter(stream, settings.GetCompressionLevel());
    }

    /// <summary>
    /// The appearance argument is ignored, and the call goes to the four-argument DrawTile.
    /// </summary>
    public void DrawTile(Rectangle rectangle, byte[] data, Point start, Point end, EntityAppearance appearance)
    {
        DrawTile(rectangle, data, start, end);
    }

    public void FlushStream()
    {
        writer.Close();
    }

    /// <summary>
    /// A snapshot of the byte position and the writer's state, which SetValue restores; SetValue
    /// ignores values of any other type.
    /// </summary>
    public object GetValue()
    {
        ReaderState state = new ReaderState();
        state.SetPosition(position);
        state.SetPayload(writer.GetValue());
        return state;
    }

    public void SetValue(object value)
    {
        if (value is ReaderState state)
        {
            position = state.GetPosition();
            writer.SetValue(state.GetPayload());
        }
    }

    /// <summary>
    /// The pixel buffer is disposed only if one was created, and then the base releases its own
    /// resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (pixelBuffer != null)
        {
            pixelBuffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void WriteRegion(Rectangle area, int bytesPerPixel, byte[] data, int stride, long totalBytes)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        // This settings value selects the output mode: 0 writes rows in order, 1 writes seven
        // interlaced passes once the image is complete, and any other value writes nothing here.
        byte interlaceMethod = settings.GetSRgbFlag();
        int rowBytes = area.Width * bytesPerPixel;
        long written = position;
        long sourceOffset = 0L;
        // Start of the region in the pixel buffer: with X 4, Y 2, 3 bytes per pixel and a 30-byte
        // stride, this is 12 + 60 = 72.
        long targetOffset = (long)area.X * bytesPerPixel + (long)area.Y * stride;
        // A region that reaches the right edge of the row completes each of its rows. With 3 bytes
        // per pixel and stride 30, X 4 and width 6 give 30 and qualify, while X 0 and width 5 give
        // 15 and do not.
        bool reachesRowEnd = (area.X + area.Width) * bytesPerPixel >= stride;
        byte[] rowBuffer = null;
        if (reachesRowEnd)
        {
            // A one-row scratch buffer is needed only when rows are streamed out as they complete.
            if (interlaceMethod == 0 && !bufferWholeImage)
            {
                rowBuffer = new byte[stride];
            }
        }

        // The ambient interruption toggle is read once, and each row checks it and aborts with
        // OperationInterruptedException.
        IToggleable interruption = AmbientContextHolder.GetCurrent();
        for (int row = area.Y; row < area.Bottom; row++)
        {
            if (interruption != null && interruption.IsInterrupted())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            MemoryUtility.CopyList<byte>(data, sourceOffset, pixelBuffer, targetOffset, rowBytes);
            targetOffset += stride;
            written += rowBytes;
            if (interlaceMethod == 0)
            {
                if (bufferWholeImage)
                {
                    // written counts all bytes received so far, so with 100 rows of 30 bytes the
                    // full image goes out when it reaches 3000.
                    if (written == totalBytes)
                    {
                        WriteAllRows(width, height, stride);
                    }
                }
                else if (reachesRowEnd)
                {
                    // The whole stride is copied from the pixel buffer, so bytes placed in this
                    // row earlier by regions to the left go out with it.
                    MemoryUtility.CopyList<byte>(pixelBuffer, (long)row * stride, rowBuffer, 0L, stride);
                    WriteRows(width, 1, rowBuffer);
                }
            }
            else if (interlaceMethod == 1 && written == totalBytes)
            {
                // PNG interlace method 1 (Adam7) defines seven passes, and each is written from
                // the completed pixel buffer.
                for (int pass = 0; pass < 7; pass++)
                {
                    WritePass(pass, bytesPerPixel, width, height, stride);
                }
            }

            sourceOffset += rowBytes;
        }

        // position is stored only after the loop, so an interruption leaves it at its value from
        // before this call.
        position = written;
    }

    /// <summary>
    /// Sends every row of the buffer, top to bottom, through WriteRows one row at a time.
    /// </summary>
    private void WriteAllRows(int width, int height, int stride)
    {
        IToggleable interruption = AmbientContextHolder.GetCurrent();
        byte[] rowBuffer = new byte[stride];
        for (int row = 0; row < height; row++)
        {
            if (interruption != null && interruption.IsInterrupted())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            MemoryUtility.CopyList<byte>(pixelBuffer, (long)row * stride, rowBuffer, 0L, stride);
            WriteRows(width, 1, rowBuffer);
        }
    }

    private void WritePass(int pass, int bytesPerPixel, int width, int height, int stride)
    {
        IToggleable interruption = AmbientContextHolder.GetCurrent();
        // These helpers give the pass's reduced width and height, its row and column steps, and
        // its starting row and column.
        int passWidth = MathHelpers2.ComputeBlockIndex(width, pass);
        int passHeight = MathHelpers2.ComputeBlockOffset(height, pass);
        int rowStep = MathHelpers2.GetShiftedEight(pass);
        int columnStep = MathHelpers2.GetPowerOfTwoShift(pass);
        int startRow = MathHelpers2.GetInvertedBitPattern(pass);
        int startColumn = MathHelpers2.GetBitPattern(pass);
        // Byte step and start offset for the pass: 3 bytes per pixel with a column step of 8 and
        // start column 4 give a step of 24 and a start of 12.
        int byteStep = bytesPerPixel * columnStep;
        int startByte = bytesPerPixel * startColumn;
        PngRowFilterWriter filterWriter = new PngRowFilterWriter(writer, settings.GetRowByteCount(passWidth), passHeight, settings.GetPixelByteCount(), settings.GetFilterType());
        PaletteBitPacker packer = new PaletteBitPacker(settings, filterWriter);
        byte[] row = new byte[stride];
        for (int y = startRow; y < height; y += rowStep)
        {
            if (interruption != null && interruption.IsInterrupted())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            int sourceOffset = startByte;
            int targetOffset = 0;
            for (int x = startColumn; x < width; x += columnStep)
            {
                MemoryUtility.CopyList<byte>(pixelBuffer, (long)y * stride + sourceOffset, row, targetOffset, bytesPerPixel);
                sourceOffset += byteStep;
                targetOffset += bytesPerPixel;
            }

            Rectangle rowRectangle = new Rectangle(0, y, passWidth, 1);
            // Depths below 8 bits are packed into bytes before filtering; otherwise the gathered
            // row is filtered as it is.
            if (settings.GetBitDepth() < 8)
            {
                byte[] packed = packer.PackRows(rowRectangle, row);
                packed = filterWriter.FilterRow(packed, 0);
                writer.Write(rowRectangle, packed, rowRectangle.Location, new Point(rowRectangle.Right, rowRectangle.Bottom));
            }
            else
            {
                row = filterWriter.FilterRow(row, 0);
                writer.Write(rowRectangle, row, rowRectangle.Location, new Point(rowRectangle.Right, rowRectangle.Bottom));
            }
        }
    }

    /// <summary>
    /// Builds a filter writer for this block of rows and writes the block, passing it through a bit
    /// packer first when the depth is below 8.
    /// </summary>
    private void WriteRows(int width, int height, byte[] data)
    {
        PngRowFilterWriter filterWriter = new PngRowFilterWriter(writer, settings.GetRowByteCount(width), height, settings.GetPixelByteCount(), settings.GetFilterType());
        if (settings.GetBitDepth() < 8)
        {
            PaletteBitPacker packer = new PaletteBitPacker(settings, filterWriter);
            packer.WriteImageRegion(new Rectangle(default(Point), new Size(width, height)), data, default(Point), new Point(width, height));
            return;
        }

        filterWriter.WriteRows(new Rectangle(default(Point), new Size(width, height)), data, default(Point), new Point(width, height));
    }

    /// <summary>
    /// Holds the byte position and writer state that GetValue returns and SetValue restores.
    /// </summary>
    private sealed class ReaderState
    {
        private long position;
        private object payload;

        public long GetPosition() => position;

        public void SetPosition(long value)
        {
            position = value;
        }

        public object GetPayload() => payload;

        public void SetPayload(object value)
        {
            payload = value;
        }
    }
}
