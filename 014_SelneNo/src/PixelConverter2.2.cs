/*
 * Abstract base for converting pixel data between formats within a clipping area. Initialize must
 * run before any Convert call: it stores the geometry and formats, precomputes where the area
 * starts and ends in a source row, checks the source row length and the target stride, then calls
 * OnInitialized. Convert intersects the requested rectangle with the area, works out the start
 * offset and the bytes per row, and checks that the target has room. A single buffer then goes
 * straight to the derived ConvertRow, while one array per channel is first interleaved row by row
 * in parallel. The return value is the number of target bytes reserved.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

internal abstract class PixelConverter2
{
    /// <summary>
    /// Clipping rectangle in pixels; only its overlap with each requested rectangle is converted.
    /// </summary>
    public Rectangle area;

    public int lastBitIndex;

    public int lastByteIndex;

    public PixelDataFormat sourceFormat;

    public int rowBytes;

    public int sourceBitsPerPixel;

    public int firstBitIndex;

    public int firstByteIndex;

    public int height;

    public int targetStride;

    public int lastSourceByte;

    public PixelDataFormat targetFormat;

    public int targetBitsPerPixel;

    public int width;

    public int pixelsPerByte;

    public IColorPalette targetPalette;

    public IColorPalette sourcePalette;

    public DitheringMethods ditheringMethod;

    public IIndexedColorConverter? indexedColorConverter;

    public int quality;

    public IColorConverter? colorConverter;

    protected object? userState;

    protected ColorTransformContext? colorContext;

    private int lastTargetByte;

    private bool initialized;

    /// <summary>
    /// Derived classes convert a run of rows here: source data starts at sourceOffset, and target
    /// rows start at targetOffset and lie targetRowBytes apart.
    /// </summary>
    protected abstract void ConvertRow(byte[] source, int sourceOffset, int bitOffset, int pixelCount, int rows, byte[] target, int targetOffset, int targetRowBytes);

    protected PixelConverter2()
    {
    }

    public void CopyStateTo(PixelConverter2 other)
    {
        // Replays this converter's settings through the other's Initialize, so the other
        // recomputes every derived index, repeats the size checks and runs its own OnInitialized.
        other.Initialize(width, height, targetStride, targetPalette, targetFormat, area, sourcePalette, sourceFormat, rowBytes, ditheringMethod, indexedColorConverter!, colorConverter!, quality, userState, colorContext);
    }

    public void Initialize(int width, int height, int stride, IColorPalette targetPalette, PixelDataFormat targetFormat, Rectangle area, IColorPalette sourcePalette, PixelDataFormat sourceFormat, int rowBytes, DitheringMethods ditheringMethod, IIndexedColorConverter indexedColorConverter, IColorConverter colorConverter, int quality, object userState, ColorTransformContext colorContext)
    {
        this.width = width;
        this.height = height;
        targetStride = stride;
        this.targetFormat = targetFormat;
        this.area = area;
        this.rowBytes = rowBytes;
        this.sourceFormat = sourceFormat;
        sourceBitsPerPixel = sourceFormat.BitsPerPixel;
        // Area edges become bit and byte positions within a source row. With 4 bits per pixel and
        // an area from x = 3 to x = 10, the first bit is 12 and the last is 39, covering bytes 1
        // to 4, so rowBytes must be at least 4.
        firstBitIndex = this.area.Left * sourceBitsPerPixel;
        lastBitIndex = (this.area.Right * sourceBitsPerPixel) - 1;
        firstByteIndex = firstBitIndex / 8;
        lastByteIndex = lastBitIndex / 8;
        int requiredRowBytes = lastByteIndex - firstByteIndex + 1;
        this.userState = userState;
        this.colorContext = colorContext;
        if (rowBytes < requiredRowBytes)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522898631), StringTable.GetString(1522898632) + requiredRowBytes.ToString() + StringTable.GetString(1522898595));
        }

        targetBitsPerPixel = targetFormat.BitsPerPixel;
        // Bytes needed for one target row, rounded up: 10 pixels at 1 bit need (10 + 7) / 8 = 2
        // bytes.
        int requiredStride = ((targetBitsPerPixel * this.width) + 7) / 8;
        if (stride < requiredStride)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522897238), StringTable.GetString(1522898632) + requiredStride.ToString() + StringTable.GetString(1522897243));
        }

        // Index of the last byte that holds a pixel of a full-width source row, which
        // CalculateByteCount uses to spot whole-row spans; lastTargetByte is the same measure at
        // the area's right edge in the target format.
        lastSourceByte = ((width * sourceBitsPerPixel) - 1) / 8;
        lastTargetByte = ((this.area.Right * targetBitsPerPixel) - 1) / 8;
        // Integer division: formats wider than 8 bits per pixel give 0 here.
        pixelsPerByte = 8 / sourceBitsPerPixel;
        this.targetPalette = targetPalette;
        this.sourcePalette = sourcePalette;
        this.ditheringMethod = ditheringMethod;
        this.indexedColorConverter = indexedColorConverter;
        this.quality = quality;
        this.colorConverter = colorConverter;
        OnInitialized();
        // Set only after every check and OnInitialized have finished, so a converter whose first
        // Initialize threw still refuses to Convert.
        initialized = true;
    }

    public int Convert(Rectangle rect, byte[] source, int sourceOffset, byte[] target, int targetOffset)
    {
        return ConvertCore(rect, source, sourceOffset, target, targetOffset);
    }

    public int Convert(Rectangle rect, byte[][] source, int sourceOffset, byte[] target, int targetOffset)
    {
        return ConvertCore(rect, source, sourceOffset, target, targetOffset);
    }

    protected static IColorPalette ExpandPalette(IColorPalette palette, int bitsPerPixel)
    {
        // Pads the palette with zero entries up to 2^bitsPerPixel, so any index the format can
        // hold is in range: 10 entries at 4 bits become 16, and the last 6 are zero. A palette
        // that is already large enough is returned as the same instance.
        int entryCount = (int)global::System.Math.Pow(2.0, bitsPerPixel);
        IColorPalette result = palette;
        if (palette.EntriesCount < entryCount)
        {
            int[] argb32Entries = palette.Argb32Entries;
            int[] entries = new int[entryCount];
            global::System.Array.Copy(argb32Entries, 0, entries, 0, argb32Entries.Length);
            result = new ColorPalette(entries);
        }

        return result;
    }

    protected byte[] ConvertIndexed(IIndexedColorConverter converter, PixelDataFormat fromFormat, PixelDataFormat toFormat, int pixelCount, int rowCount)
    {
        object[] arguments = new object[6];
        arguments[0] = this;
        arguments[1] = converter;
        arguments[2] = fromFormat;
        arguments[3] = toFormat;
        arguments[4] = pixelCount;
        arguments[5] = rowCount;
        // The arguments are packed in a fixed order and passed with the resource stream to the
        // shared engine's nsu call, whose result is cast to the converted bytes.
        return (byte[])ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "QbpVW`5TaD", arguments);
    }

    protected void ConvertRows(byte[][] sourceRows, int sourceOffset, int bitOffset, int pixelCount, int rows, byte[] target, int targetOffset, int targetRowBytes)
    {
        ChannelWorker worker = new();
        worker.outputOffset = targetOffset;
        worker.outputStride = targetRowBytes;
        worker.sourceRows = sourceRows;
        worker.sourceOffset = sourceOffset;
        worker.owner = this;
        // Holds the pixel count, which ConvertChannel passes on as ConvertRow's pixel-count
        // argument.
        worker.sourceBitOffset = pixelCount;
        worker.targetBuffer = target;
        worker.channelsCount = targetFormat.ChannelsCount;
        // A single-channel target converts straight from the first array. Otherwise each row is
        // interleaved from the per-channel arrays and converted on its own, with rows running in
        // parallel.
        if (worker.channelsCount == 1)
        {
            ConvertRow(worker.sourceRows[0], worker.sourceOffset, bitOffset, worker.sourceBitOffset, rows, worker.targetBuffer, worker.outputOffset, worker.outputStride);
        }
        else
        {
            worker.rowBytes = targetStride;
            ParallelRunner.ParallelForRange(0, rows, worker.ConvertChannel);
        }
    }

    protected virtual void OnInitialized()
    {
    }

    protected int CalculateByteCount(int bitOffset, int pixelCount, int rows)
    {
        // Bit depths from 9 to 15 count as 16, so such pixels occupy two whole bytes in these
        // calculations.
        int targetBits = targetBitsPerPixel;
        if (targetBits > 8 && targetBits < 16)
        {
            targetBits = 16;
        }

        int sourceBits = sourceBitsPerPixel;
        if (sourceBits > 8 && sourceBits < 16)
        {
            sourceBits = 16;
        }

        // The target bit offset becomes a pixel index and then a source bit position. An offset of
        // 48 with a 24-bit target and an 8-bit source is pixel 2, which is source bit 16 and byte
        // 2. Five pixels then end at byte (16 + 40 - 1) / 8 = 6, giving 5 bytes.
        int sourceBitStart = bitOffset / targetBits * sourceBits;
        int firstByte = sourceBitStart / 8;
        int lastByte = (sourceBitStart + (pixelCount * sourceBits) - 1) / 8;
        int byteCount = lastByte - firstByte + 1;
        // A span that covers a whole source row across several rows uses the full rowBytes, so row
        // padding is included in each row's step.
        if (firstByte == 0 && lastByte == lastSourceByte && rows > 1)
        {
            byteCount = rowBytes;
        }
        else
        {
            int ratio = targetBits / sourceBits;
            if (ratio > 1)
            {
                // When one target pixel spans several source-sized units, a span whose last target
                // byte falls before the end of a ratio-sized group drops one byte, unless that
                // byte is the area's last target byte. With a 16-bit target over an 8-bit source,
                // an offset of 8 and 3 pixels end at target byte (8 + 48 - 1) / 8 = 6. Since 6 % 2
                // = 0 is below 1, the count shrinks unless 6 is lastTargetByte.
                int lastTargetIndex = (bitOffset + (pixelCount * targetBits) - 1) / 8;
                if (lastTargetIndex % ratio < ratio - 1 && lastTargetIndex != lastTargetByte)
                {
                    byteCount--;
                }
            }
        }

        return byteCount;
    }

    private int ConvertCore(Rectangle rect, Array source, int sourceOffset, byte[] target, int targetOffset)
    {
        if (!initialized)
        {
            throw new FrameworkException(StringTable.GetString(1522896950));
        }

        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522896900));
        }

        // Only the two Convert overloads call this, so source is a byte[] or a byte[][]; for the
        // latter, the first channel array's length stands for all of them.
        byte[][] rows = source as byte[][];
        int sourceLength = ((rows == null) ? source.Length : rows[0].Length);
        // Together these tests require 0 <= sourceOffset < length, because a negative offset makes
        // the difference exceed the length.
        if (sourceLength - sourceOffset <= 0 || sourceLength - sourceOffset > sourceLength)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522896905), StringTable.GetString(1522897138));
        }

        if (target == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522897105));
        }

        // Here targetOffset may equal the length, since an empty intersection writes nothing.
        if (target.Length - targetOffset < 0 || target.Length - targetOffset > target.Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522897114), StringTable.GetString(1522897103));
        }

        int written = 0;
        Rectangle bounds = Rectangle.Intersect(area, rect);
        int boundsWidth = bounds.Width;
        int boundsHeight = bounds.Height;
        int left = bounds.Left;
        int rectLeft = rect.Left;
        // When the area and rect do not overlap, the result is 0 and ConvertRow is never called.
        if (boundsWidth > 0 && boundsHeight > 0)
        {
            int bitOffset = left * targetBitsPerPixel;
            int rowOffset = (bounds.Top - rect.Top) * targetStride;
            // Byte offset of the first converted pixel: the area's left edge relative to the
            // rectangle's, plus the whole rows skipped at the top. With 8 bits per pixel, bounds
            // starting at x = 2 and y = 1 inside a rectangle at the origin, a stride of 20 and
            // sourceOffset 0, it is 2 + 20 = 22.
            int startOffset = bitOffset / 8 - rectLeft * targetBitsPerPixel / 8 + rowOffset + sourceOffset;
            int byteCount = CalculateByteCount(bitOffset, boundsWidth, boundsHeight);
            // Total bytes reserved in the target; this is checked against the space after
            // targetOffset before anything is converted.
            written = byteCount * boundsHeight;
            if (target.Length - targetOffset < written)
            {
                string message = string.Format(StringTable.GetString(1522897067), written, target.Length - targetOffset);
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522897735), message);
            }

            if (source is byte[] buffer)
            {
                ConvertRow(buffer, startOffset, bitOffset, boundsWidth, boundsHeight, target, targetOffset, byteCount);
            }
            else
            {
                ConvertRows((byte[][])source, startOffset, bitOffset, boundsWidth, boundsHeight, target, targetOffset, byteCount);
            }
        }

        return written;
    }

    /// <summary>
    /// Per-row work item for planar sources; ConvertRows sets its fields once, and every parallel
    /// call shares them.
    /// </summary>
    private sealed class ChannelWorker
    {
        public int rowBytes;

        public int outputOffset;

        public int outputStride;

        public byte[][] sourceRows = null!;

        public int sourceOffset;

        public int channelsCount;

        public PixelConverter2 owner = null!;

        public int sourceBitOffset;

        public byte[] targetBuffer = null!;

        public ChannelWorker()
        {
        }

        internal void ConvertChannel(int row)
        {
            // Each call allocates its own row buffer, so rows that run in parallel share no
            // scratch storage.
            byte[] rowBuffer = new byte[rowBytes];
            int outputPosition = outputOffset + (row * outputStride);
            for (int channel = 0; channel < channelsCount; channel++)
            {
                byte[] channelData = sourceRows[channel];
                // Each channel array holds one byte per pixel, so the interleaved row offset is
                // divided by the channel count. With 3 channels, rowBytes 12, sourceOffset 0 and
                // row 1, reading starts at index 4, and channel 0 fills positions 0, 3, 6 and 9.
                int sourceIndex = (sourceOffset + (row * rowBytes)) / channelsCount;
                // Filling stops when a channel array runs out, leaving the rest of the buffer
                // zero.
                int limit = global::System.Math.Min(rowBytes, (channelData.Length - sourceIndex) * channelsCount);
                int position = channel;
                while (position < limit)
                {
                    rowBuffer[position] = channelData[sourceIndex];
                    position += channelsCount;
                    sourceIndex++;
                }
            }

            // The interleaved row is converted as a single row and written at this row's place in
            // the target.
            owner.ConvertRow(rowBuffer, 0, 0, sourceBitOffset, 1, targetBuffer, outputPosition, outputStride);
        }
    }
}
