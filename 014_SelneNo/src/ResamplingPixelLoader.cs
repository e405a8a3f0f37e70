internal sealed partial class ResamplingPixelLoader : ResizeLoaderBase, ICacheHolder, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader {
    /// <summary>
    /// Source image size. A region of exactly this size starting at (0,0) takes the whole-image
    /// path in Process64, and RowProcessor checks the region's right and bottom edges against these
    /// values.
    /// </summary>
    private readonly int imageWidth;
    private readonly int imageHeight;
    /// <summary>
    /// These 7x7 weights are built once in the constructor and shared by every buffer. They are
    /// indexed [column, row], with each index 0..6 standing for offsets -3..3.
    /// </summary>
    private readonly double[,] kernel;
    /// <summary>
    /// Rolling row window for partial regions. It is created on the first partial call and kept
    /// across calls, so rows from successive regions add to the same window. It stays null until
    /// then.
    /// </summary>
    private ResamplingPixelLoader.ResampleBuffer rowBuffer;
    /// <summary>
    /// Snapshot of a buffer's write position and last appended row, so a caller can rewind the
    /// window. Only these two ints are kept; the buffered pixels themselves are not captured.
    /// </summary>
    private sealed class SavedState {
        private int bufferPosition;
        private int lastRow;
        public int GetBufferPosition() {
            return this.bufferPosition;
        }
        public void SetBufferPosition(int value) {
            this.bufferPosition = value;
        }
        public int GetLastRow() {
            return this.lastRow;
        }
        public void SetLastRow(int value) {
            this.lastRow = value;
        }
    }
    private sealed partial class ArrayResampleBuffer : ResamplingPixelLoader.ResampleBuffer {
        private long[] data;
        private int position;
        private int lastRow;
        /// <summary>
        /// Uses a whole image array as the buffer without copying it. lastRow becomes the final row
        /// (for example, 5000 pixels at width 100 give 49), and position sits at the end, as if
        /// every row had already been appended.
        /// </summary>
        public void SetSource(long[] source) {
            this.data = source;
            this.lastRow = source.Length / this.bufferWidth - 1;
            this.position = this.data.Length;
        }
        public override void Allocate(int size) {
            this.data = new long[size];
        }
        /// <summary>
        /// Ring-buffer append. position wraps to 0 only when it equals the array length, so each
        /// copy lands in one contiguous run, and lastRow records which image row was appended last.
        /// </summary>
        public override void AppendRows(long[] source, int offset, int count, int row) {
            if (this.position == this.data.Length) {
                this.position = 0;
            }
            System.Array.Copy((System.Array)source, offset, (System.Array)this.data, this.position, count);
            this.position += count;
            this.lastRow = row;
        }
        /// <summary>
        /// Returns the weighted average over the 7x7 window centred on (x, y), clipped to the
        /// image. Rows are found by counting back from lastRow and position, so every row up to
        /// bottom must already be in the buffer.
        /// </summary>
        public override long SampleArgb(int x, int y) {
            int left = System.Math.Max(0, x - 3);
            int right = System.Math.Min(this.bufferWidth - 1, x + 3);
            int top = System.Math.Max(0, y - 3);
            int bottom = System.Math.Min(this.bufferHeight - 1, y + 3);
            // Gives the offset just past row bottom, since position ends lastRow and each earlier
            // row is one width back. For example, width 100, position 300, lastRow 10 and bottom 9
            // give 200; the first loop step then moves to 100, the start of row 9.
            int rowStart = this.position - (this.lastRow - bottom) * this.bufferWidth;
            double alphaSum = 0.0;
            double redSum = 0.0;
            double greenSum = 0.0;
            double blueSum = 0.0;
            double weightSum = 0.0;
            byte[] bytes = new byte[8];
            long[] samples = this.data;
            double[,] kernelWeights = this.weights;
            // These shifts turn image coordinates into kernel indices 0..6. For example, at x=1
            // the left edge clips to 0, which gives kernel column 2 for the leftmost sample.
            int rowShift = 3 - y;
            int columnShift = 3 - x;
            for (int i = bottom; i >= top; i--) {
                rowStart -= this.bufferWidth;
                // Stepping before slot 0 wraps to the last row slot of the ring.
                if (rowStart < 0) {
                    rowStart = samples.Length - this.bufferWidth;
                }
                int kernelRow = i + rowShift;
                for (int j = left; j <= right; j++) {
                    double weight = kernelWeights[j + columnShift, kernelRow];
                    long pixel = samples[j + rowStart];
                    // Pixels are packed as alpha<<48 | red<<32 | green<<16 | blue, 16 bits each.
                    // This byte order puts alpha in bytes 6-7 and red, green and blue in 0-1, 2-3
                    // and 4-5, the same layout the stream buffer stores.
                    bytes[6] = (byte)(pixel >> 56);
                    bytes[7] = (byte)(pixel >> 48);
                    bytes[0] = (byte)(pixel >> 40);
                    bytes[1] = (byte)(pixel >> 32);
                    bytes[2] = (byte)(pixel >> 24);
                    bytes[3] = (byte)(pixel >> 16);
                    bytes[4] = (byte)(pixel >> 8);
                    bytes[5] = (byte)pixel;
                    int alpha = (int)bytes[6] << 8 | (int)bytes[7];
                    int blue = (int)bytes[4] << 8 | (int)bytes[5];
                    int green = (int)bytes[2] << 8 | (int)bytes[3];
                    int red = (int)bytes[0] << 8 | (int)bytes[1];
                    // Fully transparent pixels add neither colour nor weight, so their colour
                    // channels cannot tint the result.
                    if (alpha > 0) {
                        alphaSum += weight * (double)alpha;
                        redSum += weight * (double)red;
                        greenSum += weight * (double)green;
                        blueSum += weight * (double)blue;
                        weightSum += weight;
                    }
                }
            }
            // Dividing by the summed weight keeps edge windows, which have fewer samples, at full
            // scale. Adding 0.5 and then truncating rounds non-negative values to the nearest
            // integer.
            long resultRed = (int)((redSum / weightSum) + 0.5);
            long resultGreen = (int)((greenSum / weightSum) + 0.5);
            long resultBlue = (int)((blueSum / weightSum) + 0.5);
            long resultAlpha = (int)((alphaSum / weightSum) + 0.5);
            // Negative kernel lobes can push a sum below 0 or above 65535, so each channel is
            // clamped to 16 bits before repacking.
            if (resultRed < 0L) {
                resultRed = 0L;
            }
            if (resultGreen < 0L) {
                resultGreen = 0L;
            }
            if (resultBlue < 0L) {
                resultBlue = 0L;
            }
            if (resultAlpha < 0L) {
                resultAlpha = 0L;
            }
            if (resultRed > ushort.MaxValue) {
                resultRed = 65535L;
            }
            if (resultGreen > ushort.MaxValue) {
                resultGreen = 65535L;
            }
            if (resultBlue > ushort.MaxValue) {
                resultBlue = 65535L;
            }
            if (resultAlpha > ushort.MaxValue) {
                resultAlpha = 65535L;
            }
            return (resultAlpha << 48) + (resultRed << 32) + (resultGreen << 16) + resultBlue;
        }
        /// <summary>
        /// Records where the ring stands so that RestoreState can return to the same point.
        /// </summary>
        public override void SaveState(ResamplingPixelLoader.SavedState state) {
            state.SetLastRow(this.lastRow);
            state.SetBufferPosition(this.position);
        }
        public override void RestoreState(ResamplingPixelLoader.SavedState state) {
            this.lastRow = state.GetLastRow();
            this.position = state.GetBufferPosition();
        }
    }
    /// <summary>
    /// Feeds one region row into the owner's shared rowBuffer and decides which rows to resample
    /// once it is in.
    /// </summary>
    private sealed class RowProcessor {
        public ResamplingPixelLoader owner;
        public long[] source;
        public SelneNo.Rectangle region;
        internal void ProcessRow(int row) {
            // The row's data starts at row*Width in the region's array. The absolute image row,
            // Top+row, is passed on as the buffer's lastRow.
            this.owner.rowBuffer.AppendRows(this.source, row * this.region.Width, this.region.Width, this.region.Top + row);
            // Resampling happens only when the region's right edge is a multiple of the image
            // width, for example Right 640 with width 640. Otherwise the row is only buffered.
            if (this.region.Right % this.owner.imageWidth == 0) {
                // On the image's last row, the four rows from three above it down to it are
                // resampled, since no later rows will come. For example, height 50 gives rows 46
                // to 49.
                if (this.region.Bottom == this.owner.imageHeight && row == this.region.Height - 1) {
                    for (int i = 0; i <= 3; i++) {
                        this.owner.ResampleRow(this.owner.rowBuffer, this.region.Top + row + i - 3);
                    }
                } else {
                    // Otherwise ResampleRow gets the row three above the one just appended, so
                    // resampling runs three rows behind appending.
                    this.owner.ResampleRow(this.owner.rowBuffer, this.region.Top + row - 3);
                }
            }
        }
    }
    private sealed partial class StreamResampleBuffer : ResamplingPixelLoader.ResampleBuffer {
        /// <summary>
        /// Cache stream used in place of the array when memory runs out. It holds 8 bytes per
        /// pixel, in the byte layout that the samplers unpack.
        /// </summary>
        private SelneNo.StreamContainer stream;
        private int position;
        private int lastRow;
        /// <summary>
        /// size is in pixels, and the stream gets 8 bytes for each one.
        /// </summary>
        public override void Allocate(int size) {
            this.stream = SelneNo.Cache.CreateStream((long)(size * 8));
        }
        /// <summary>
        /// Uses the same ring logic as the array buffer, with position counted in pixels and
        /// compared against the stream length in bytes. The stream is positioned once, and the
        /// row's pixels are then written one after another.
        /// </summary>
        public override void AppendRows(long[] source, int offset, int count, int row) {
            if (this.position * 8L == this.stream.Length) {
                this.position = 0;
            }
            this.stream.Seek(this.position * 8, SelneNo.SeekOrigin.Begin);
            byte[] bytes = new byte[8];
            for (int i = 0; i < count; i++) {
                long pixel = source[offset++];
                bytes[6] = (byte)(pixel >> 56);
                bytes[7] = (byte)(pixel >> 48);
                bytes[0] = (byte)(pixel >> 40);
                bytes[1] = (byte)(pixel >> 32);
                bytes[2] = (byte)(pixel >> 24);
                bytes[3] = (byte)(pixel >> 16);
                bytes[4] = (byte)(pixel >> 8);
                bytes[5] = (byte)pixel;
                this.stream.Write(bytes);
                this.position++;
            }
            this.lastRow = row;
        }
        public override long SampleArgb(int x, int y) {
            int left = System.Math.Max(0, x - 3);
            int right = System.Math.Min(this.bufferWidth - 1, x + 3);
            int top = System.Math.Max(0, y - 3);
            int bottom = System.Math.Min(this.bufferHeight - 1, y + 3);
            // Uses the same row arithmetic as the array buffer, in pixels. Each window row is read
            // in one sequential run after seeking to its left edge.
            long rowStart = this.position - (this.lastRow - bottom) * this.bufferWidth;
            double alphaSum = 0.0;
            double redSum = 0.0;
            double greenSum = 0.0;
            double blueSum = 0.0;
            double weightSum = 0.0;
            for (int i = bottom; i >= top; i--) {
                rowStart -= this.bufferWidth;
                if (rowStart < 0L) {
                    rowStart = this.stream.Length / 8L - this.bufferWidth;
                }
                this.stream.Seek((rowStart + left) * 8L, SelneNo.SeekOrigin.Begin);
                byte[] bytes = new byte[8];
                for (int j = left; j <= right; j++) {
                    double weight = this.weights[j - x + 3, i - y + 3];
                    this.stream.Read(bytes);
                    int alpha = (int)bytes[6] << 8 | (int)bytes[7];
                    int blue = (int)bytes[4] << 8 | (int)bytes[5];
                    int green = (int)bytes[2] << 8 | (int)bytes[3];
                    int red = (int)bytes[0] << 8 | (int)bytes[1];
                    // Here every pixel in the window is weighted, transparent ones included.
                    alphaSum += weight * (double)alpha;
                    redSum += weight * (double)red;
                    greenSum += weight * (double)green;
                    blueSum += weight * (double)blue;
                    weightSum += weight;
                }
            }
            long resultRed = (int)((redSum / weightSum) + 0.5);
            long resultGreen = (int)((greenSum / weightSum) + 0.5);
            long resultBlue = (int)((blueSum / weightSum) + 0.5);
            long resultAlpha = (int)((alphaSum / weightSum) + 0.5);
            if (resultRed < 0L) {
                resultRed = 0L;
            }
            if (resultGreen < 0L) {
                resultGreen = 0L;
            }
            if (resultBlue < 0L) {
                resultBlue = 0L;
            }
            if (resultAlpha < 0L) {
                resultAlpha = 0L;
            }
            if (resultRed > ushort.MaxValue) {
                resultRed = 65535L;
            }
            if (resultGreen > ushort.MaxValue) {
                resultGreen = 65535L;
            }
            if (resultBlue > ushort.MaxValue) {
                resultBlue = 65535L;
            }
            if (resultAlpha > ushort.MaxValue) {
                resultAlpha = 65535L;
            }
            return (resultAlpha << 48) + (resultRed << 32) + (resultGreen << 16) + resultBlue;
        }
        public override void SaveState(ResamplingPixelLoader.SavedState state) {
            state.SetLastRow(this.lastRow);
            state.SetBufferPosition(this.position);
        }
        public override void RestoreState(ResamplingPixelLoader.SavedState state) {
            this.lastRow = state.GetLastRow();
            this.position = state.GetBufferPosition();
        }
        /// <summary>
        /// Disposes the cache stream before the base class does its own release.
        /// </summary>
        protected override void ReleaseManagedResources() {
            this.stream.Dispose();
            base.ReleaseManagedResources();
        }
    }
    /// <summary>
    /// Contract shared by both row stores. Allocate sizes the ring in pixels, AppendRows adds rows
    /// in image order, SampleArgb filters around a point, and SaveState and RestoreState capture
    /// the ring's position.
    /// </summary>
    private abstract class ResampleBuffer : SelneNo.DisposableObject {
        protected readonly double[,] weights;
        /// <summary>
        /// These are the source image dimensions, used to clip the filter window, not the size of
        /// the ring.
        /// </summary>
        protected readonly int bufferWidth;
        protected readonly int bufferHeight;
        public abstract void Allocate(int size);
        public abstract void AppendRows(long[] source, int offset, int count, int row);
        public abstract long SampleArgb(int x, int y);
        public abstract void SaveState(ResamplingPixelLoader.SavedState state);
        public abstract void RestoreState(ResamplingPixelLoader.SavedState state);
        protected ResampleBuffer(int width, int height, double[,] kernelWeights) {
            this.weights = kernelWeights;
            this.bufferWidth = width;
            this.bufferHeight = height;
        }
    }
    /// <summary>
    /// Settings for filling a block of destination pixels by sampling a buffer at scaled source
    /// coordinates.
    /// </summary>
    private sealed class ResampleTask {
        public ResamplingPixelLoader.ResampleBuffer buffer;
        public double scaleX;
        public int offsetX;
        public int originX;
        public double scaleY;
        public int originY;
        public int offsetY;
        public int stride;
        public int width;
        public int height;
        public NativeMemory.LongPointerAction context;
        internal unsafe void FillRows(long* destination, long* source) {
            for (int i = 0; i < this.height; i++) {
                for (int j = 0; j < this.width; j++) {
                    // Each destination pixel's centre (index plus offsets plus 0.5) is scaled into
                    // source space and truncated. For example, scaleX 2 with j 0 and zero offsets
                    // gives x = 1.
                    int x = (int)(this.scaleX * (j + this.offsetX + this.originX + 0.5));
                    int y = (int)(this.scaleY * (i + this.originY + this.offsetY + 0.5));
                    // stride is the distance between destination rows, so a block can be written
                    // into a wider image.
                    destination[j + i * this.stride] = this.buffer.SampleArgb(x, y);
                }
            }
        }
    }
    public ResamplingPixelLoader(int width, int height, int targetWidth, int targetHeight, SelneNo.IPartialArgb64PixelLoader loader, BufferPool2 pool) : base(width, height, targetWidth, targetHeight, loader, pool) {
        this.imageWidth = width;
        this.imageHeight = height;
        // The kernel depends only on the scale factors, so it is built once here and reused by
        // every buffer.
        this.kernel = BuildKernel(this.GetScaleX(), this.GetScaleY());
    }
    /// <summary>
    /// Returns null until a partial region has been processed, because only that path creates
    /// rowBuffer.
    /// </summary>
    public object SaveState() {
        ResamplingPixelLoader.SavedState result = null;
        if (this.rowBuffer != null) {
            result = new ResamplingPixelLoader.SavedState();
            this.rowBuffer.SaveState(result);
        }
        return result;
    }
    public void RestoreState(object state) {
        // Nothing happens when there is no rowBuffer or when the state is not a SavedState, which
        // includes null.
        if (this.rowBuffer != null && state is ResamplingPixelLoader.SavedState) {
            this.rowBuffer.RestoreState((ResamplingPixelLoader.SavedState)state);
        }
    }
    /// <summary>
    /// Only the 64-bit path is implemented, so 32-bit requests always throw.
    /// </summary>
    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// A whole-image region is filtered straight from the caller's array. Any other region goes
    /// through the persistent rolling buffer one row at a time.
    /// </summary>
    public void Process64(SelneNo.Rectangle rectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end) {
        ResamplingPixelLoader.RowProcessor processor = new ResamplingPixelLoader.RowProcessor();
        processor.owner = this;
        processor.source = pixels;
        processor.region = rectangle;
        if (processor.region.Width == this.imageWidth && processor.region.Height == this.imageHeight && processor.region.Left == 0 && processor.region.Top == 0) {
            ResamplingPixelLoader.ArrayResampleBuffer buffer = new ResamplingPixelLoader.ArrayResampleBuffer(this.imageWidth, this.imageHeight, this.kernel);
            // The full source is present, so every row can be resampled in one pass with no lag.
            buffer.SetSource(processor.source);
            for (int i = 0; i < processor.region.Height; i++) {
                this.ResampleRow(buffer, i);
            }
        } else {
            if (this.rowBuffer == null) {
                // Seven rows covers the kernel's reach of three rows above and three below the
                // centre row.
                int size = 7 * this.imageWidth;
                this.rowBuffer = new ResamplingPixelLoader.ArrayResampleBuffer(this.imageWidth, this.imageHeight, this.kernel);
                bool allocated = false;
                // An in-memory array is tried first. If allocating it throws OutOfMemoryException,
                // a ring of the same size is built on a cache stream instead.
                try {
                    this.rowBuffer.Allocate(size);
                    allocated = true;
                } catch (System.OutOfMemoryException) {}
                if (!allocated) {
                    this.rowBuffer = new ResamplingPixelLoader.StreamResampleBuffer(this.imageWidth, this.imageHeight, this.kernel);
                    this.rowBuffer.Allocate(size);
                }
            }
            // Rows of the region are appended and resampled in order.
            for (int i = 0; i < processor.region.Height; i++) {
                processor.ProcessRow(i);
            }
        }
        this.GetContext().TriggerCollection();
    }
    /// <summary>
    /// Disposing rowBuffer also releases a StreamResampleBuffer's cache stream.
    /// </summary>
    protected override void ReleaseManagedResources() {
        if (this.rowBuffer != null) {
            this.rowBuffer.Dispose();
        }
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Builds a separable Lanczos kernel with a = 3. Each factor is 3·sin(πd)·sin(πd/3)/(π²d²) with
    /// d = offset × scale, and each of the 49 entries is the product of its row and column factors.
    /// </summary>
    private static double[,] BuildKernel(double scaleX, double scaleY) {
        double[,] weights = new double[7, 7];
        for (int i = -3; i <= 3; i++) {
            double distanceY = (double)i * scaleY;
            double weightY = 3.0 * System.Math.Sin(distanceY * 3.1415926535897931) * System.Math.Sin(distanceY * 3.1415926535897931 / 3.0) / (9.8696044010893586 * distanceY * distanceY);
            // At d = 0 the formula is 0/0 and gives NaN. 1.0 is the limit there, so the centre
            // factor is set to 1.
            if (double.IsNaN(weightY)) {
                weightY = 1.0;
            }
            for (int j = -3; j <= 3; j++) {
                double distanceX = (double)j * scaleX;
                double weightX = 3.0 * System.Math.Sin(distanceX * 3.1415926535897931) * System.Math.Sin(distanceX * 3.1415926535897931 / 3.0) / (9.8696044010893586 * distanceX * distanceX);
                if (double.IsNaN(weightX)) {
                    weightX = 1.0;
                }
                double weight = weightX * weightY;
                weights[j + 3, i + 3] = weight;
            }
        }
        return weights;
    }
}
