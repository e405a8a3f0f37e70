/*
 * Turns ARGB pixels from a raster image into palette indices and streams them to an indexed
 * writer. LoadPartialPixels hands a rectangle and the partial-loader wrapper to the image. Each
 * int-row Process call maps colors to the nearest palette entry or a transparent index, fills a
 * byte buffer that is written out whenever it is full, and counts down remainingPixels, finishing
 * the writer at zero. Byte rows skip conversion, and with a buffer pool each call works in a fresh
 * buffer.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Gif.Blocks;
using SelneNo.Multithreading;

internal sealed partial class GifPartialPixelLoader : DisposableObject, IPixelSource, IPartialArgb32PixelLoader, IAdvancedBufferProcessor, IBufferProcessor, IPartialRawDataLoader
{
    private readonly StreamContainer stream;
    private readonly IColorPalette palette;
    private readonly CachedColorPalette cachedPalette;
    private readonly Rectangle bounds;
    private readonly RasterImage image;
    private readonly BufferPool2<byte> bufferPool;
    private readonly Color backgroundColor;
    private readonly bool blendWithBackground;
    /// <summary>
    /// buffer holds converted indices not yet written, bufferPosition is its next free slot, and
    /// remainingPixels counts the pixels still expected; the final write happens only when that
    /// count reaches exactly zero.
    /// </summary>
    private byte[] buffer;
    private int bufferPosition;
    private int remainingPixels;
    private readonly PartialPixelLoaderWrapper partialLoader;

    public void Process(Rectangle rectangle, int[] values, Point point1, Point point2)
    {
        if (this.bufferPool != null)
        {
            this.ProcessWithPooledBuffer(rectangle, values);
            return;
        }
        // Without a pool, conversions append to one long-lived buffer across calls, and only the
        // tail left after full-buffer writes stays pending.
        this.bufferPosition = this.ConvertToIndices(this.buffer, this.bufferPosition, values, this.cachedPalette);
        this.remainingPixels -= values.Length;
        if (this.remainingPixels == 0)
        {
            this.FlushBuffer(false);
        }
    }

    /// <summary>
    /// Byte rows are taken as ready-made indices and written straight through, bypassing the buffer
    /// and the palette lookup.
    /// </summary>
    public void Process(Rectangle rectangle, byte[] values, Point point1, Point point2)
    {
        this.indexedWriter.WriteBytes(values, values.Length);
        this.remainingPixels -= values.Length;
        if (this.remainingPixels == 0)
        {
            this.indexedWriter.Finish(this.bounds.Height);
        }
    }

    public void ProcessBuffer(byte[] data, int length)
    {
        this.stream.Write(data, 0, length);
    }

    public void FinishRow()
    {
    }

    public void FinishRows(int rowsCount)
    {
    }

    public void LoadPartialPixels(Rectangle rectangle)
    {
        this.image.LoadPartialArgb32Pixels(rectangle, this.partialLoader);
    }

    public void FlushBuffer(bool onlyIfPending)
    {
        // The test reduces to !onlyIfPending || remainingPixels > 0: passing false always writes,
        // while passing true writes only while pixels are still outstanding.
        if (!onlyIfPending || onlyIfPending && this.remainingPixels > 0)
        {
            // Remaining rows are flushed from the wrapper before the buffered indices are written
            // and the writer is finished with the full bounds height.
            this.partialLoader.FlushRemainingRows();
            this.indexedWriter.WriteBytes(this.buffer, this.bufferPosition);
            this.indexedWriter.Finish(this.bounds.Height);
        }
    }

    private int ConvertToIndices(byte[] data, int position, int[] values, IColorPalette targetPalette)
    {
        // Conversion runs in chunks, filling data to its end, writing it when full and restarting
        // at 0. With 100 slots, position 90 and 25 values, 10 values fill the buffer, it is
        // written, then 15 go in and 15 is returned.
        int count = Math.Min(data.Length - position, values.Length);
        int valueIndex = 0;
        int transparentIndex = -1;
        int transparentArgb = 0;
        GifFrameBlock frame = this.image as GifFrameBlock;
        // The frame's own transparent index is used only when the frame palette equals the target
        // palette; otherwise the target's nearest match to the frame's transparent color is used.
        // transparentArgb stays 0, so pixels converted to 0 map to that index.
        int? frameTransparentIndex = frame != null ? frame.GetTransparentColorIndex() : null;
        if (frameTransparentIndex.HasValue)
        {
            transparentIndex = ColorPaletteComparer.AreEqual(frame.GetFramePalette(), targetPalette) ? (byte)frameTransparentIndex.GetValueOrDefault() : (byte)targetPalette.GetNearestColorIndex(frame.TransparentColor);
        }
        else if (this.image.HasAlpha)
        {
            // An image with alpha reserves index 0 for pixels equal to its transparent color.
            transparentIndex = 0;
            transparentArgb = this.image.TransparentColor.ToArgb();
        }
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        bool blend = this.blendWithBackground;
        int backgroundArgb = this.backgroundColor.ToArgb();
        do
        {
            if (transparentIndex == -1)
            {
                for (int i = 0; i < count; i++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }
                    int value = blend ? BlendOverBackground(values[valueIndex++], backgroundArgb) : ToArgbOpaque(values[valueIndex++]);
                    data[position++] = (byte)targetPalette.GetNearestColorIndex(value);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }
                    int value = blend ? BlendOverBackground(values[valueIndex++], backgroundArgb) : ToArgbOpaque(values[valueIndex++]);
                    data[position++] = (value == transparentArgb) ? ((byte)transparentIndex) : ((byte)targetPalette.GetNearestColorIndex(value));
                }
            }
            if (data.Length - position == 0)
            {
                this.indexedWriter.WriteBytes(data, position);
                position = 0;
            }
            count = Math.Min(data.Length - position, values.Length - valueIndex);
        }
        while (count > 0);
        return position;
    }

    protected override void ReleaseManagedResources()
    {
        object[] array = new object[1];
        array[0] = this;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "%D]iu`5Tab", array);
    }

    /// <summary>
    /// Zero, or alpha 0, becomes 0, so all transparent pixels share one value; otherwise alpha is
    /// forced to 255 and RGB kept, so 0x80112233 becomes 0xFF112233.
    /// </summary>
    protected static int ToArgbOpaque(int indexed)
    {
        if (indexed == 0 || indexed >> 24 == 0)
        {
            return 0;
        }
        return -16777216 | indexed;
    }

    /// <summary>
    /// Fully transparent input returns 0, not the background, and opaque input passes unchanged;
    /// partial alpha mixes each channel as Multiply(channel, alpha) plus Multiply(background
    /// channel, 255 − alpha), giving an opaque result.
    /// </summary>
    protected static int BlendOverBackground(int mixed, int background)
    {
        int alpha = mixed >> 24 & 255;
        if (mixed == 0 || alpha == 0)
        {
            return 0;
        }
        if (alpha == 255)
        {
            return mixed;
        }
        int red = mixed >> 16 & 255;
        int green = mixed >> 8 & 255;
        int blue = mixed & 255;
        red = AlphaMath.Multiply(red, alpha);
        green = AlphaMath.Multiply(green, alpha);
        blue = AlphaMath.Multiply(blue, alpha);
        int backgroundRed = AlphaMath.Multiply(background >> 16 & 255, 255 - alpha);
        int backgroundGreen = AlphaMath.Multiply(background >> 8 & 255, 255 - alpha);
        int backgroundBlue = AlphaMath.Multiply(background & 255, 255 - alpha);
        red += backgroundRed;
        green += backgroundGreen;
        blue += backgroundBlue;
        return -16777216 | red << 16 | green << 8 | blue;
    }

    private void ProcessWithPooledBuffer(Rectangle rectangle, int[] sourceBuffer)
    {
        // Each pooled call rents a buffer sized to its rectangle, restarts at 0 and converts with
        // palette rather than cachedPalette.
        this.buffer = this.bufferPool.Rent(rectangle.Width * rectangle.Height);
        this.bufferPosition = 0;
        this.bufferPosition = this.ConvertToIndices(this.buffer, this.bufferPosition, sourceBuffer, this.palette);
        this.remainingPixels -= sourceBuffer.Length;
        if (this.remainingPixels == 0)
        {
            this.FlushBuffer(false);
            return;
        }
        // A non-final chunk is written at once, so nothing stays pending between pooled calls.
        this.indexedWriter.WriteBytes(this.buffer, this.bufferPosition);
    }
}
