/*
 * Resamples 64-bit ARGB source pixels with a precomputed 7x7 Lanczos3 kernel and produces output
 * rows as source rows arrive. Process64 has two paths. A region covering the whole source is
 * wrapped directly as the cache buffer, and every row is produced at once. Partial regions are
 * copied row by row into a persistent seven-row ring: in memory, or in a stream if the memory
 * allocation fails. RowProcessor feeds the ring and triggers output three rows behind the newest
 * row. ScanlineSampler maps destination pixels to source coordinates and reads filtered samples
 * from a cache.
 */
using System;
using SelneNo;

/// <summary>
/// Lanczos3 resampler for 64-bit ARGB pixel data.
/// </summary>
internal sealed partial class ResamplingLoader : ResampleFilter, IStateful, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// A region equal to these dimensions with origin (0,0) selects the whole-image path, and
    /// RowProcessor compares region edges against them.
    /// </summary>
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    /// <summary>
    /// Built once in the constructor from the base scale factors and shared by every cache this
    /// loader creates, so the scale cannot change afterwards.
    /// </summary>
    private readonly double[,] reconstructWeights2D;
    /// <summary>
    /// Created by the first partial-region call and kept across later calls, so each new region
    /// continues the same ring; it stays null until then.
    /// </summary>
    private ResampleCache pixelWindow;

    public ResamplingLoader(int sourceWidth, int sourceHeight, int width, int height, IPartialArgb64PixelLoader pixelLoader, MemoryTracker memoryTracker)
        : base(sourceWidth, sourceHeight, width, height, pixelLoader, memoryTracker)
    {
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.reconstructWeights2D = Create2DWeights(this.GetScaleX(), this.GetScaleY());
    }

    /// <summary>Saves the pixel-window state.</summary>
    public object SaveState()
    {
        // Returns null before any partial region has been processed. Otherwise only the ring
        // cursor and last row number are copied, not the buffered pixels, so a restore rewinds the
        // cursor over whatever rows the buffer holds at that time.
        CacheState state = null;
        if (this.pixelWindow != null)
        {
            state = new CacheState();
            this.pixelWindow.SaveState(state);
        }

        return state;
    }

    /// <summary>Restores pixel-window state from a previously saved snapshot.</summary>
    public void RestoreState(object state)
    {
        // A null snapshot, an object of another type, or a missing window each make this a no-op
        // rather than an error.
        if ((this.pixelWindow != null) && (state is CacheState))
        {
            this.pixelWindow.RestoreState((CacheState)state);
        }
    }

    public override void Process(Rectangle region, int[] data, Point offset, Point tileSize)
    {
        // Only the 64-bit path is implemented; 32-bit requests always throw.
        throw new NotSupportedException();
    }

    public void Process64(Rectangle region, long[] data, Point offset, Point tileSize)
    {
        RowProcessor work = new RowProcessor();
        work.owner = this;
        work.pixels = data;
        work.bounds = region;
        // The region must start at (0,0) and match the source size exactly; a region of the same
        // size at another origin takes the ring path.
        if ((work.bounds.Width == this.sourceWidth) && (work.bounds.Height == this.sourceHeight) && (work.bounds.Left == 0) && (work.bounds.Top == 0))
        {
            // A new cache is built for this call and the caller's array becomes its buffer by
            // reference. pixelWindow is left untouched.
            MemoryResampleCache window = new MemoryResampleCache(this.sourceWidth, this.sourceHeight, this.reconstructWeights2D);
            window.SetBuffer(work.pixels);
            int y = 0;
            // With every source row present, each row from 0 to Height-1 can be produced directly,
            // with no three-row lag.
            while (y < work.bounds.Height)
            {
                this.ProduceOutputRow(window, y);
                y++;
            }
        }
        else
        {
            if (this.pixelWindow == null)
            {
                // Primary path: row-vertical buffer needs 7 x sourceWidth entries.
                int vertBufEntries = 7 * this.sourceWidth;
                // If Allocate throws OutOfMemoryException, this memory cache stays assigned
                // without a buffer until the fallback below replaces it. For a 1000-pixel-wide
                // source, the ring holds 7000 longs, or 56000 bytes.
                this.pixelWindow = new MemoryResampleCache(this.sourceWidth, this.sourceHeight, this.reconstructWeights2D);

                bool primaryAlloc = false;
                try
                {
                    this.pixelWindow.Allocate(vertBufEntries);
                    primaryAlloc = true;
                }
                catch (OutOfMemoryException)
                {
                    // Fall through to fallback.
                }

                if (!primaryAlloc)
                {
                    // Fallback: stream-backed window when the memory buffer cannot be allocated.
                    this.pixelWindow = new StreamResampleCache(this.sourceWidth, this.sourceHeight, this.reconstructWeights2D);
                    // The stream cache gets the same seven rows, the height of the kernel. Any
                    // exception thrown here propagates to the caller.
                    this.pixelWindow.Allocate(vertBufEntries);
                }
            }

            // Each row is written into the shared window and may trigger output, so rows are
            // handled one after another, in order.
            for (int y = 0; y < work.bounds.Height; y++)
            {
                work.ProcessRow(y);
            }
        }

        this.GetContext().Collect();
    }

    protected override void ReleaseManagedResources()
    {
        // This is null when only whole-image calls were made, because those use a cache that lives
        // for a single call.
        if (this.pixelWindow != null)
        {
            this.pixelWindow.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>Precomputes the 7x7 separable Lanczos3 filter mask centred at zero offset.</summary>
    private static double[,] Create2DWeights(double scaleX, double scaleY)
    {
        // Both loops cover offsets -3 to 3. The first array index is the horizontal offset and
        // uses scaleX, and the second is the vertical offset and uses scaleY. This matches the
        // kernel[column - x + 3, row - y + 3] lookups in the caches, even though the loop variable
        // names are the other way round.
        double[,] weights = new double[7, 7];

        for (int x = -3; x <= 3; x++)
        {
            double d1 = x * scaleY;
            // The Lanczos3 term is 3 sin(pi d) sin(pi d / 3) / (pi^2 d^2). At offset 0 it
            // evaluates to 0/0, giving NaN, which is replaced by its limit 1. For example, scaleY
            // 0.5 and x 1 give d1 0.5 and a weight of 1.5 / 2.4674, about 0.608. With scale 1,
            // every non-zero offset falls on a zero of sin(pi d).
            double spline = 3.0 * Math.Sin(Math.PI * d1) * Math.Sin((Math.PI * d1) / 3.0) / (Math.PI * Math.PI * d1 * d1);
            if (double.IsNaN(spline))
            {
                spline = 1;
            }
            for (int y = -3; y <= 3; y++)
            {
                double d2 = y * scaleX;
                double spline2 = 3.0 * Math.Sin(Math.PI * d2) * Math.Sin((Math.PI * d2) / 3.0) / (Math.PI * Math.PI * d2 * d2);
                if (double.IsNaN(spline2))
                {
                    spline2 = 1;
                }

                // Each entry is the product of the horizontal and vertical terms, so the centre
                // weight is 1.
                double dd = spline2 * spline;
                weights[y + 3, x + 3] = dd;
            }
        }

        return weights;
    }

    /// <summary>Ring buffer of source rows that samples filtered pixels.</summary>
    private abstract class ResampleCache : DisposableObject
    {
        protected readonly double[,] kernel;
        protected readonly int imageWidth;
        protected readonly int imageHeight;

        protected ResampleCache(int imageWidth, int imageHeight, double[,] kernel)
        {
            this.kernel = kernel;
            this.imageWidth = imageWidth;
            this.imageHeight = imageHeight;
        }

        public abstract void Allocate(int size);

        public abstract void WriteRow(long[] source, int sourceIndex, int count, int row);

        public abstract long SampleAt(int x, int y);

        public abstract void SaveState(CacheState state);

        public abstract void RestoreState(CacheState state);

        /// <summary>Normalizes the weighted channel sums and packs them into one 64-bit ARGB value.</summary>
        protected static long Compose(double alpha, double red, double green, double blue, double weightSum)
        {
            // Each channel is divided by the total weight and rounded by adding 0.5 and
            // truncating; for example, an alpha sum of 60000 over a weight of 1.5 gives 40000. The
            // kernel's negative lobes can push a result below 0 or above 65535, and Clamp limits
            // it to that 16-bit range.
            long a = Clamp((int)(alpha / weightSum + 0.5));
            long r = Clamp((int)(red / weightSum + 0.5));
            long g = Clamp((int)(green / weightSum + 0.5));
            long b = Clamp((int)(blue / weightSum + 0.5));
            // Alpha, red, green and blue occupy bits 63-48, 47-32, 31-16 and 15-0.
            return a << 48 | r << 32 | g << 16 | b;
        }

        private static long Clamp(long value)
        {
            if (value < 0L)
            {
                return 0L;
            }

            if (value > 65535L)
            {
                return 65535L;
            }

            return value;
        }
    }

    /// <summary>
    /// Snapshot of a cache's ring cursor and newest row number, filled by SaveState and read by
    /// RestoreState.
    /// </summary>
    private sealed class CacheState
    {
        private int writePosition;
        private int lastRow;

        public CacheState()
        {
        }

        public int GetWritePosition()
        {
            return this.writePosition;
        }

        public void SetWritePosition(int value)
        {
            this.writePosition = value;
        }

        public int GetLastRow()
        {
            return this.lastRow;
        }

        public void SetLastRow(int value)
        {
            this.lastRow = value;
        }
    }

    private sealed class ScanlineSampler
    {
        public ResampleCache Cache;
        public double scaleX;
        public int originX;
        public int subOriginX;
        public double scaleY;
        public int originY;
        public int subOriginY;
        public int stride;
        public int width;
        public int height;
        public NativeMemory.LongPairAction pixelFormat;

        public ScanlineSampler()
        {
        }

        internal unsafe void FillRow(long* destination, long* source)
        {
            for (int y = 0; y < this.height; y++)
            {
                for (int x = 0; x < this.width; x++)
                {
                    // Destination pixel centres map back to source space by adding the integer
                    // origins and half a pixel, then scaling and truncating: scaleX 2, origins 0
                    // and x 3 give (int)(2 * 3.5) = 7.
                    int sourceX = (int)(this.scaleX * (x + this.originX + this.subOriginX + 0.5));
                    int sourceY = (int)(this.scaleY * (y + this.originY + this.subOriginY + 0.5));
                    // Destination rows are spaced by stride, which may exceed width, and every
                    // sampled row must still be held by the cache.
                    destination[x + y * this.stride] = this.Cache.SampleAt(sourceX, sourceY);
                }
            }
        }
    }

    private sealed class MemoryResampleCache : ResampleCache
    {
        /// <summary>
        /// Ring storage in which writePosition is the next free entry and lastRow is the absolute
        /// number of the row written last.
        /// </summary>
        private long[] buffer;
        private int writePosition;
        private int lastRow;

        public MemoryResampleCache(int imageWidth, int imageHeight, double[,] kernel)
            : base(imageWidth, imageHeight, kernel)
        {
        }

        public void SetBuffer(long[] data)
        {
            this.buffer = data;
            // Treats a complete image array as a full ring. With width 4 and 12 entries, lastRow
            // is 2 and writePosition is 12, the end of the array, so SampleAt walks back from the
            // final row. The integer division assumes the length is a whole number of rows.
            this.lastRow = data.Length / this.imageWidth - 1;
            this.writePosition = this.buffer.Length;
        }

        public override void Allocate(int size)
        {
            this.buffer = new long[size];
        }

        public override void WriteRow(long[] source, int sourceIndex, int count, int row)
        {
            // Wraps only when the previous write ended exactly at the array end, so a row must
            // never straddle the end. With room for seven full-width rows, the eighth row
            // overwrites the first.
            if (this.writePosition == this.buffer.Length)
            {
                this.writePosition = 0;
            }

            Array.Copy(source, sourceIndex, this.buffer, this.writePosition, count);
            this.writePosition += count;
            this.lastRow = row;
        }

        public override long SampleAt(int x, int y)
        {
            // The 7x7 window around (x, y) is clipped to the image, so pixels near a border use
            // fewer taps, and Compose renormalises over the weights actually summed.
            int left = Math.Max(0, x - 3);
            int right = Math.Min(this.imageWidth - 1, x + 3);
            int top = Math.Max(0, y - 3);
            int bottom = Math.Min(this.imageHeight - 1, y + 3);
            // offset starts just past the bottom row of the window, and each pass steps back one
            // row, wrapping to the last row slot. For example, with width 10, 70 entries and row
            // 12 ending at entry 30, sampling y 9 reads rows 12, 11 and 10 at 20, 10 and 0. Row 9
            // then wraps to 60, and rows 8, 7 and 6 read 50, 40 and 30. Row y+3 must already be
            // written.
            int offset = this.writePosition - (this.lastRow - bottom) * this.imageWidth;
            double alphaSum = 0d;
            double redSum = 0d;
            double greenSum = 0d;
            double blueSum = 0d;
            double weightSum = 0d;

            for (int row = bottom; row >= top; row--)
            {
                offset -= this.imageWidth;
                if (offset < 0)
                {
                    offset = this.buffer.Length - this.imageWidth;
                }

                for (int column = left; column <= right; column++)
                {
                    // The indices are the column and row offsets from the centre, shifted into 0
                    // to 6.
                    double weight = this.kernel[column - x + 3, row - y + 3];
                    long pixel = this.buffer[column + offset];
                    int alpha = (int)((pixel >> 48) & 0xFFFF);
                    int red = (int)((pixel >> 32) & 0xFFFF);
                    int green = (int)((pixel >> 16) & 0xFFFF);
                    int blue = (int)(pixel & 0xFFFF);

                    // Fully transparent pixels do not contribute.
                    if (alpha > 0)
                    {
                        alphaSum += weight * alpha;
                        redSum += weight * red;
                        greenSum += weight * green;
                        blueSum += weight * blue;
                        weightSum += weight;
                    }
                }
            }

            return Compose(alphaSum, redSum, greenSum, blueSum, weightSum);
        }

        public override void SaveState(CacheState state)
        {
            state.SetLastRow(this.lastRow);
            state.SetWritePosition(this.writePosition);
        }

        public override void RestoreState(CacheState state)
        {
            this.lastRow = state.GetLastRow();
            this.writePosition = state.GetWritePosition();
        }
    }

    /// <summary>
    /// Uses the same ring logic as the memory cache, but each pixel takes 8 bytes in a stream
    /// container, so every position is multiplied by 8 when seeking.
    /// </summary>
    private sealed class StreamResampleCache : ResampleCache
    {
        private StreamContainer stream;
        private int writePosition;
        private int lastRow;

        public StreamResampleCache(int imageWidth, int imageHeight, double[,] kernel)
            : base(imageWidth, imageHeight, kernel)
        {
        }

        public override void Allocate(int size)
        {
            // size counts pixels, so the container is requested in bytes, 8 per pixel.
            this.stream = Cache.CreateStreamContainer(size * 8);
        }

        public override void WriteRow(long[] source, int sourceIndex, int count, int row)
        {
            // stream.Length is in bytes while writePosition counts pixels, so the position is
            // scaled by 8 to compare in bytes, as the seeks do.
            if (this.writePosition * 8L == this.stream.Length)
            {
                this.writePosition = 0;
            }

            this.stream.Seek(this.writePosition * 8, SeekOrigin.Begin);
            byte[] bytes = new byte[8];
            for (int i = 0; i < count; i++)
            {
                long pixel = source[sourceIndex++];
                // Bytes 0-1 hold red, 2-3 green, 4-5 blue and 6-7 alpha, each high byte first.
                // SampleAt decodes this same layout, so the two must change together.
                bytes[6] = (byte)(pixel >> 56);
                bytes[7] = (byte)(pixel >> 48);
                bytes[0] = (byte)(pixel >> 40);
                bytes[1] = (byte)(pixel >> 32);
                bytes[2] = (byte)(pixel >> 24);
                bytes[3] = (byte)(pixel >> 16);
                bytes[4] = (byte)(pixel >> 8);
                bytes[5] = (byte)pixel;
                this.stream.Write(bytes);
                this.writePosition++;
            }

            this.lastRow = row;
        }

        public override long SampleAt(int x, int y)
        {
            int left = Math.Max(0, x - 3);
            int right = Math.Min(this.imageWidth - 1, x + 3);
            int top = Math.Max(0, y - 3);
            int bottom = Math.Min(this.imageHeight - 1, y + 3);
            // The arithmetic matches the memory cache but is kept in pixel units as a long.
            long offset = this.writePosition - (this.lastRow - bottom) * this.imageWidth;
            double alphaSum = 0d;
            double redSum = 0d;
            double greenSum = 0d;
            double blueSum = 0d;
            double weightSum = 0d;

            for (int row = bottom; row >= top; row--)
            {
                offset -= this.imageWidth;
                if (offset < 0L)
                {
                    offset = this.stream.Length / 8L - this.imageWidth;
                }

                // There is one seek per row; the reads then advance sequentially through columns
                // left to right, which relies on each row lying contiguously in the stream.
                this.stream.Seek((offset + left) * 8L, SeekOrigin.Begin);
                byte[] bytes = new byte[8];
                for (int column = left; column <= right; column++)
                {
                    double weight = this.kernel[column - x + 3, row - y + 3];
                    this.stream.Read(bytes);
                    int alpha = bytes[6] << 8 | bytes[7];
                    int blue = bytes[4] << 8 | bytes[5];
                    int green = bytes[2] << 8 | bytes[3];
                    int red = bytes[0] << 8 | bytes[1];
                    alphaSum += weight * alpha;
                    redSum += weight * red;
                    greenSum += weight * green;
                    blueSum += weight * blue;
                    weightSum += weight;
                }
            }

            return Compose(alphaSum, redSum, greenSum, blueSum, weightSum);
        }

        public override void SaveState(CacheState state)
        {
            state.SetLastRow(this.lastRow);
            state.SetWritePosition(this.writePosition);
        }

        public override void RestoreState(CacheState state)
        {
            this.lastRow = state.GetLastRow();
            this.writePosition = state.GetWritePosition();
        }

        protected override void ReleaseManagedResources()
        {
            // Disposes the stream created by Allocate before the base cleanup runs.
            this.stream.Dispose();
            base.ReleaseManagedResources();
        }
    }

    /// <summary>
    /// Bundles the loader, the caller's pixel array and the region for one Process64 call, and
    /// pushes each region row into the shared ring.
    /// </summary>
    private sealed class RowProcessor
    {
        public ResamplingLoader owner;
        public long[] pixels;
        public Rectangle bounds;

        public RowProcessor()
        {
        }

        internal void ProcessRow(int row)
        {
            // The row's data starts at row * Width in the region's array and is recorded under the
            // absolute row number Top + row.
            this.owner.pixelWindow.WriteRow(this.pixels, row * this.bounds.Width, this.bounds.Width, this.bounds.Top + row);
            // Output is produced only for regions whose right edge is a multiple of sourceWidth;
            // other regions only add pixels to the ring.
            if (this.bounds.Right % this.owner.sourceWidth == 0)
            {
                if (this.bounds.Bottom == this.owner.sourceHeight && row == this.bounds.Height - 1)
                {
                    // On the image's final row, the three lagging rows have no later trigger, so
                    // rows Top+row-3 through Top+row are all produced here; with sourceHeight 10,
                    // rows 6, 7, 8 and 9 are produced.
                    for (int i = 0; i <= 3; i++)
                    {
                        this.owner.ProduceOutputRow(this.owner.pixelWindow, this.bounds.Top + row + i - 3);
                    }

                    return;
                }

                // Normally the row three above the newest is produced, because its 7-row window
                // needs three rows below it; for the first three rows this index is negative.
                this.owner.ProduceOutputRow(this.owner.pixelWindow, this.bounds.Top + row - 3);
            }
        }
    }
}
