/*
 * Resamples pixels packed as four 16-bit channels (alpha, red, green, blue from high to low)
 * through a 7x7 windowed-sinc kernel and writes each scaled row to the inner resampler. A block
 * covering the whole image is sampled in place, while partial blocks are streamed into a seven-row
 * ring kept in memory or, if that allocation fails, in a temporary stream. Output lags input by
 * three rows so the kernel's lower half is already buffered, and the last four rows are flushed
 * when the bottom row arrives. GetValue and SetValue snapshot and restore the ring's write
 * position and last row.
 */
using System;

internal sealed class ImageResampler : ScaledResampler, IValueContainer, IRowWriter, IIndexWriter
{
    private readonly int width;
    private readonly int height;
    /// <summary>
    /// Weights indexed [column offset + 3, row offset + 3], computed once from the scale factors
    /// known at construction.
    /// </summary>
    private readonly double[,] kernel;
    /// <summary>
    /// Ring sampler for streamed partial blocks; stays null until the first partial WriteRow.
    /// </summary>
    private TileSamplerBase sampler;

    public ImageResampler(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRowWriter writer, CachedObject cache)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, writer, cache)
    {
        width = sourceWidth;
        height = sourceHeight;
        kernel = BuildKernel(GetHorizontalScale(), GetVerticalScale());
    }

    /// <summary>
    /// Returns null when no partial block has been written yet, otherwise a new snapshot of the
    /// ring state.
    /// </summary>
    public object GetValue()
    {
        SampleState state = null;
        if (sampler != null)
        {
            state = new SampleState();
            sampler.Save(state);
        }
        return state;
    }

    public void SetValue(object value)
    {
        // Values of any other type, and calls made before a sampler exists, are ignored.
        if (sampler != null && value is SampleState)
        {
            sampler.Load((SampleState)value);
        }
    }

    /// <summary>
    /// Only 64-bit row data is accepted; index input always throws NotSupportedException.
    /// </summary>
    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer start, ColorBuffer end)
    {
        throw new NotSupportedException();
    }

    public void WriteRow(BlockRegion region, long[] data, ColorBuffer start, ColorBuffer end)
    {
        // A block covering the whole image at the origin needs no ring: the data array itself
        // becomes the sampler's buffer and every row is processed at once.
        if (region.GetWidth() == width && region.GetHeight() == height && region.GetX() == 0 && region.GetY() == 0)
        {
            MemoryTileSampler memorySampler = new MemoryTileSampler(width, height, kernel);
            memorySampler.SetData(data);
            for (int row = 0; row < region.GetHeight(); row++)
            {
                ProcessRow(memorySampler, row);
            }
        }
        else
        {
            if (sampler == null)
            {
                // Seven rows: the centre row plus the three above and three below that the kernel
                // reads.
                int size = 7 * width;
                sampler = new MemoryTileSampler(width, height, kernel);
                bool allocated = false;
                try
                {
                    sampler.Allocate(size);
                    allocated = true;
                }
                catch (OutOfMemoryException)
                {
                }
                // Reached only when the in-memory allocation threw OutOfMemoryException; the
                // stream-backed ring gets the same size, and exceptions from its Allocate
                // propagate.
                if (!allocated)
                {
                    sampler = new FileTileSampler(width, height, kernel);
                    sampler.Allocate(size);
                }
            }
            for (int row = 0; row < region.GetHeight(); row++)
            {
                // Appends this block row to the ring; blocks narrower than the image fill one
                // image row over several calls.
                sampler.FillBuffer(data, row * region.GetWidth(), region.GetWidth(), region.GetY() + row);
                // Sampling waits until the block reaches the image's right edge, so a full image
                // row is buffered. The output row lags by three so its lower kernel rows exist;
                // e.g. buffering row 10 processes row 7.
                if (region.GetRight() % width == 0)
                {
                    // No more input follows the last image row, so the four pending rows are
                    // emitted together; with height 100 this processes rows 96 to 99, their
                    // windows clipped at the bottom.
                    if (region.GetBottom() == height && row == region.GetHeight() - 1)
                    {
                        for (int i = 0; i <= 3; i++)
                        {
                            ProcessRow(sampler, region.GetY() + row + i - 3);
                        }
                        continue;
                    }
                    // For the first three buffered rows this number is negative and ProcessRow
                    // returns without output.
                    ProcessRow(sampler, region.GetY() + row - 3);
                }
            }
        }
        GetOptions().Complete();
    }

    protected override void ReleaseResources()
    {
        if (sampler != null)
        {
            sampler.Dispose();
        }
        base.ReleaseResources();
    }

    /// <summary>
    /// Lanczos weight with radius 3: 3·sin(πx)·sin(πx/3)/(π²x²). At x = 0 this is 0/0, so NaN is
    /// replaced by the limit 1; x = 0.5 gives 1.5/(π²/4) ≈ 0.608, and nonzero integers give nearly
    /// 0.
    /// </summary>
    private static double BuildWeight(double x)
    {
        double weight = 3d * Math.Sin(x * 3.141592653589793) * Math.Sin(x * 3.141592653589793 / 3d) / (9.869604401089358 * x * x);
        if (double.IsNaN(weight))
        {
            weight = 1d;
        }
        return weight;
    }

    /// <summary>
    /// Separable kernel: each cell is the product of a horizontal and a vertical weight for offsets
    /// -3..3 scaled by the resampler's factors. With both scales at 1 every off-centre offset is an
    /// integer, so the kernel is nearly a single 1 at [3,3].
    /// </summary>
    private static double[,] BuildKernel(double scaleX, double scaleY)
    {
        double[,] result = new double[7, 7];
        for (int y = -3; y <= 3; y++)
        {
            double weightY = BuildWeight(y * scaleY);
            for (int x = -3; x <= 3; x++)
            {
                double weightX = BuildWeight(x * scaleX);
                result[x + 3, y + 3] = weightX * weightY;
            }
        }
        return result;
    }

    /// <summary>
    /// Scales the source row into a target rectangle, samples each target pixel at the source
    /// position under its centre, and writes the results to the inner resampler in buffer-sized
    /// pieces. Negative rows and rows mapping to an empty rectangle produce nothing.
    /// </summary>
    private unsafe void ProcessRow(TileSamplerBase source, int row)
    {
        if (row < 0)
        {
            return;
        }
        BlockRegion target = ScaleRectangle(new BlockRegion(0, row, width, 1));
        if (target.GetWidth() <= 0 || target.GetHeight() <= 0)
        {
            return;
        }
        int originX = target.GetX();
        int originY = target.GetY();
        ImageBuffer<long> buffer = ComputeEngine.GetAllocator(AllocationMode.Standard).CreateBuffer<long>(target.GetWidth(), target.GetHeight());
        // The loop tiles the target rectangle by the returned buffer's dimensions, not by the
        // requested ones.
        BlockRegion tile = new BlockRegion(target.GetLeft(), target.GetTop(), buffer.GetWidth(), buffer.GetHeight());
        int stride = tile.GetWidth();
        int done = 0;
        int total = target.GetWidth() * target.GetHeight();
        int columns = tile.GetWidth();
        int rows = tile.GetHeight();
        int offsetX = 0;
        int offsetY = 0;
        double scaleX = GetInverseHorizontalScale();
        double scaleY = GetInverseVerticalScale();
        IRowWriter writer = (IRowWriter)GetInnerResampler();
        // The lambda captures columns, rows and the offsets as variables, so each pass sees the
        // current clipped sizes and offsets. Pixel centres are used: with inverse scale 2, target
        // x 3 maps to (int)(2 · 3.5) = 7.
        ParallelPacker.ParallelCallback fillRow = (destination, unused) =>
        {
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < columns; x++)
                {
                    int sourceX = (int)(scaleX * (x + originX + offsetX + 0.5));
                    int sourceY = (int)(scaleY * (y + originY + offsetY + 0.5));
                    destination[x + y * stride] = source.SampleAt(sourceX, sourceY);
                }
            }
        };
        // Each pass clips the piece to the target's right and bottom edges, fills and writes it,
        // then advances. With target width 10 and a one-row buffer 4 wide, pieces start at x 0, 4
        // and 8, the last clipped to 2 columns.
        while (done < total)
        {
            int right = originX + offsetX + columns;
            if (right > target.GetRight())
            {
                columns -= right - target.GetRight();
            }
            int bottom = originY + offsetY + rows;
            if (bottom > target.GetBottom())
            {
                rows -= bottom - target.GetBottom();
            }
            ParallelPacker.Run(buffer.GetData(), null, fillRow);
            BlockRegion part = new BlockRegion(originX + offsetX, originY + offsetY, columns, rows);
            writer.WriteRow(part, buffer.GetData(), part.GetLocation(), new ColorBuffer(part.GetRight(), part.GetBottom()));
            done += columns * rows;
            // Multi-row pieces move down; single-row pieces step across and wrap to the next row,
            // restoring the full width after a clipped last piece.
            if (rows > 1)
            {
                offsetY += rows;
            }
            else
            {
                offsetX += columns;
                if (offsetX >= target.GetWidth())
                {
                    offsetX = 0;
                    offsetY++;
                    columns = tile.GetWidth();
                }
            }
        }
    }

    /// <summary>
    /// Same seven-row ring as MemoryTileSampler, but kept as 8-byte records in a temporary stream;
    /// position counts records, not bytes.
    /// </summary>
    private sealed class FileTileSampler : TileSamplerBase
    {
        private DataSource stream;
        private int position;
        private int lastRow;

        public FileTileSampler(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }

        public override void Allocate(int size)
        {
            stream = Platform2.CreateTempStream((long)(size * 8));
        }

        public override void FillBuffer(long[] data, int offset, int count, int row)
        {
            // Wraps only at the start of a call, so one call must not run past the ring's end;
            // calls that add up to whole rows land exactly on it.
            if (position == stream.GetLength() / 8)
            {
                position = 0;
            }
            stream.Seek((long)(position * 8), SeekMode.Begin);
            byte[] bytes = new byte[8];
            for (int i = 0; i < count; i++)
            {
                long value = data[offset++];
                // Channels are stored as red, green, blue, alpha, each as two big-endian bytes;
                // SampleAt reads back this same layout.
                bytes[6] = (byte)(value >> 56);
                bytes[7] = (byte)(value >> 48);
                bytes[0] = (byte)(value >> 40);
                bytes[1] = (byte)(value >> 32);
                bytes[2] = (byte)(value >> 24);
                bytes[3] = (byte)(value >> 16);
                bytes[4] = (byte)(value >> 8);
                bytes[5] = (byte)value;
                stream.Write(bytes);
                position++;
            }
            lastRow = row;
        }

        /// <summary>
        /// Weighted average of the up-to-7x7 neighbourhood around (x, y), clipped to the image;
        /// unlike the in-memory sampler, transparent pixels are included.
        /// </summary>
        public override long SampleAt(int x, int y)
        {
            int left = Math.Max(0, x - 3);
            int right = Math.Min(tileWidth - 1, x + 3);
            int top = Math.Max(0, y - 3);
            int bottom = Math.Min(tileHeight - 1, y + 3);
            // Position marks the end of lastRow, and each row further up is one tileWidth back.
            // E.g. width 10, lastRow 12, position 30, bottom 11 gives 20, and the loop's first
            // step reads row 11 at 10.
            long rowStart = position - (lastRow - bottom) * tileWidth;
            double alpha = 0d;
            double red = 0d;
            double green = 0d;
            double blue = 0d;
            double weightSum = 0d;
            for (int row = bottom; row >= top; row--)
            {
                rowStart -= tileWidth;
                // Stepping before the ring's start wraps to its last row slot, because the ring is
                // filled cyclically.
                if (rowStart < 0L)
                {
                    rowStart = stream.GetLength() / 8 - tileWidth;
                }
                stream.Seek((rowStart + left) * 8L, SeekMode.Begin);
                byte[] bytes = new byte[8];
                for (int column = left; column <= right; column++)
                {
                    // Clamping to x±3 and y±3 keeps both indices within 0..6.
                    double weight = kernel[column - x + 3, row - y + 3];
                    stream.Read(bytes);
                    int a = bytes[6] << 8 | bytes[7];
                    int b = bytes[4] << 8 | bytes[5];
                    int g = bytes[2] << 8 | bytes[3];
                    int r = bytes[0] << 8 | bytes[1];
                    alpha += weight * a;
                    red += weight * r;
                    green += weight * g;
                    blue += weight * b;
                    weightSum += weight;
                }
            }
            long redValue = ToChannel(red, weightSum);
            long greenValue = ToChannel(green, weightSum);
            long blueValue = ToChannel(blue, weightSum);
            long alphaValue = ToChannel(alpha, weightSum);
            return alphaValue << 48 | redValue << 32 | greenValue << 16 | blueValue;
        }

        /// <summary>
        /// Position goes in first and lastRow in second; Load reads them back in the same order.
        /// </summary>
        public override void Save(SampleState state)
        {
            state.SetSecond(lastRow);
            state.SetFirst(position);
        }

        public override void Load(SampleState state)
        {
            lastRow = state.GetSecond();
            position = state.GetFirst();
        }

        protected override void ReleaseResources()
        {
            stream.Dispose();
            base.ReleaseResources();
        }
    }

    private abstract class TileSamplerBase : DisposableBase
    {
        protected readonly double[,] kernel;
        protected readonly int tileWidth;
        protected readonly int tileHeight;

        public abstract void Allocate(int size);
        public abstract void FillBuffer(long[] data, int offset, int count, int row);
        public abstract long SampleAt(int x, int y);
        public abstract void Save(SampleState state);
        public abstract void Load(SampleState state);

        protected TileSamplerBase(int width, int height, double[,] kernel)
        {
            this.kernel = kernel;
            tileWidth = width;
            tileHeight = height;
        }

        /// <summary>
        /// Divides by the total weight, rounds by adding 0.5 and truncating, and clamps to
        /// 0..65535, since negative kernel lobes can leave that range. E.g. -12.3 becomes -11, then
        /// 0; 70000.2 becomes 65535.
        /// </summary>
        protected static long ToChannel(double sum, double weightSum)
        {
            long value = (int)(sum / weightSum + 0.5);
            if (value < 0L)
            {
                value = 0L;
            }
            if (value > 65535L)
            {
                value = 65535L;
            }
            return value;
        }
    }

    private sealed class SampleState
    {
        private int first;
        private int second;

        public int GetFirst()
        {
            return first;
        }

        public void SetFirst(int value)
        {
            first = value;
        }

        public int GetSecond()
        {
            return second;
        }

        public void SetSecond(int value)
        {
            second = value;
        }
    }

    /// <summary>
    /// Allocate creates a ring of the given length; SetData instead adopts a complete image array
    /// as the buffer and marks it fully buffered.
    /// </summary>
    private sealed class MemoryTileSampler : TileSamplerBase
    {
        private long[] data;
        private int position;
        private int lastRow;

        public MemoryTileSampler(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }

        public void SetData(long[] values)
        {
            data = values;
            // E.g. 1000 values at width 100 give lastRow 99 and position 1000, so SampleAt finds
            // row r at 1000 - (99 - r)·100 - 100 = r·100.
            lastRow = values.Length / tileWidth - 1;
            position = data.Length;
        }

        public override void Allocate(int size)
        {
            data = new long[size];
        }

        /// <summary>
        /// Wraps only when a call starts exactly at the end; Array.Copy throws if a call would run
        /// past it.
        /// </summary>
        public override void FillBuffer(long[] source, int offset, int count, int row)
        {
            if (position == data.Length)
            {
                position = 0;
            }
            Array.Copy(source, offset, data, position, count);
            position += count;
            lastRow = row;
        }

        public override long SampleAt(int x, int y)
        {
            int left = Math.Max(0, x - 3);
            int right = Math.Min(tileWidth - 1, x + 3);
            int top = Math.Max(0, y - 3);
            int bottom = Math.Min(tileHeight - 1, y + 3);
            int rowStart = position - (lastRow - bottom) * tileWidth;
            double alpha = 0d;
            double red = 0d;
            double green = 0d;
            double blue = 0d;
            double weightSum = 0d;
            for (int row = bottom; row >= top; row--)
            {
                rowStart -= tileWidth;
                if (rowStart < 0)
                {
                    rowStart = data.Length - tileWidth;
                }
                for (int column = left; column <= right; column++)
                {
                    double weight = kernel[column - x + 3, row - y + 3];
                    long value = data[column + rowStart];
                    int a = (int)((value >> 48) & 0xFFFF);
                    int r = (int)((value >> 32) & 0xFFFF);
                    int g = (int)((value >> 16) & 0xFFFF);
                    int b = (int)(value & 0xFFFF);
                    // Fully transparent pixels add neither colour nor weight, so they do not
                    // darken the average of visible neighbours.
                    if (a > 0)
                    {
                        alpha += weight * a;
                        red += weight * r;
                        green += weight * g;
                        blue += weight * b;
                        weightSum += weight;
                    }
                }
            }
            long redValue = ToChannel(red, weightSum);
            long greenValue = ToChannel(green, weightSum);
            long blueValue = ToChannel(blue, weightSum);
            long alphaValue = ToChannel(alpha, weightSum);
            return alphaValue << 48 | redValue << 32 | greenValue << 16 | blueValue;
        }

        public override void Save(SampleState state)
        {
            state.SetSecond(lastRow);
            state.SetFirst(position);
        }

        public override void Load(SampleState state)
        {
            lastRow = state.GetSecond();
            position = state.GetFirst();
        }
    }
}
