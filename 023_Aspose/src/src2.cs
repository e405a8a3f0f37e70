/// <summary>
/// Resamples an image with a 7x7 kernel of three-lobe Lanczos weights and passes each finished
/// output row to the next copy step. A tile covering the whole source is sampled in place, with its
/// rows rendered in parallel. Partial tiles are pushed into a rolling seven-row buffer, which is an
/// int array or, if that allocation runs out of memory, a byte buffer. Each source row is processed
/// once the three rows after it are buffered, and RowRenderer maps output pixels to source
/// coordinates for Sample. The file also evaluates a parametric tone curve and unpacks delta-coded
/// palette indices.
/// </summary>
internal sealed class SincResampler : ImageProcessorBase, IResampler {
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    /// <summary>
    /// Weights are indexed [dx + 3, dy + 3] for offsets -3..3. The constructor builds them once,
    /// and every kernel source created here shares them.
    /// </summary>
    private readonly double[,] kernel;
    /// <summary>
    /// Created lazily on the first partial tile and kept across calls, because Sample locates rows
    /// relative to the last pushed row; streamed tiles therefore have to arrive in row order.
    /// ReleaseResources disposes it.
    /// </summary>
    private SincResampler.KernelSource kernelSource;
    public SincResampler(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, CopyStepBase nextStep, BufferFactory3 bufferFactory) : base(sourceWidth, sourceHeight, targetWidth, targetHeight, nextStep, bufferFactory) {
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        // c() and t() become the per-tap distance multipliers in x and y inside BuildKernel.
        this.kernel = SincResampler.BuildKernel(this.c(), this.t());
    }
    /// <summary>
    /// Returns null until a streaming buffer exists, for example after only whole-image tiles.
    /// Otherwise the result holds the write position and last row; the buffered pixels themselves
    /// are not captured.
    /// </summary>
    public object SaveState() {
        SincResampler.SourceState state = null;
        if (this.kernelSource != null) {
            state = new SincResampler.SourceState();
            this.kernelSource.SaveState(state);
        }
        return state;
    }
    /// <summary>
    /// Null, foreign objects, or a call before the buffer exists leave everything unchanged. Only
    /// positions come back, so the buffer must still hold the rows that match them.
    /// </summary>
    public void RestoreState(object state) {
        if (this.kernelSource != null && state is SincResampler.SourceState) {
            this.kernelSource.RestoreState((SincResampler.SourceState)state);
        }
    }
    public override void ProcessTile(IntRect tile, int[] pixels, PackedPoint start, PackedPoint end) {
        int row;
        // The worker carries this instance and the sample source into the Parallel.For delegate.
        SincResampler.RowWorker worker = new SincResampler.RowWorker();
        worker.owner = this;
        // Whole image at the origin: the caller's pixel array becomes the sample buffer directly,
        // so no ring buffer or row delay is needed.
        if (tile.GetWidth() == sourceWidth && tile.GetHeight() == sourceHeight && tile.Left() == 0 && tile.Top() == 0) {
            worker.source = new SincResampler.ArrayKernelSource(sourceWidth, sourceHeight, kernel);
            worker.source.SetSamples(pixels);
            // Rows only read the shared buffer and each gets its own renderer; the sole shared
            // write target, the next step, is locked inside ProcessRow.
            System.Threading.Tasks.Parallel.For(0, tile.GetHeight(), new System.Action<int>(worker.RenderRow));
        } else {
            int step;
            if (this.kernelSource == null) {
                // Seven source rows, matching the kernel's seven rows of taps.
                int bufferSize = 7 * sourceWidth;
                this.kernelSource = new SincResampler.ArrayKernelSource(sourceWidth, sourceHeight, kernel);
                bool allocated = false;
                // If the int array cannot be allocated, a byte-buffer source of the same pixel
                // capacity takes its place.
                try {
                    this.kernelSource.Allocate(bufferSize);
                    allocated = true;
                } catch (System.OutOfMemoryException) {
                }
                if (!allocated) {
                    this.kernelSource = new SincResampler.StreamedKernelSource(sourceWidth, sourceHeight, kernel);
                    this.kernelSource.Allocate(bufferSize);
                }
            }
            for (row = 0; row < tile.GetHeight(); row++) {
                // Pushes one tile row, which starts at row * tile width in the tile's pixels, as
                // source row Top + row.
                this.kernelSource.PushRows(pixels, row * tile.GetWidth(), tile.GetWidth(), tile.Top() + row);
                // Rows are rendered only after a tile ending at the right edge, that is once the
                // whole source row is buffered. With width 100 and tiles 0-50 and 50-100, only the
                // second tile triggers rendering.
                if (tile.Right() % sourceWidth == 0) {
                    // On the last row of a tile that reaches the bottom, rows Top+row-3 through
                    // Top+row are flushed, because no later rows will arrive. Height 10, last row
                    // 9: rows 6, 7, 8 and 9.
                    if (tile.Bottom() != sourceHeight ? false : row == tile.GetHeight() - 1) {
                        for (step = 0; step <= 3; step++) {
                            ProcessRow(this.kernelSource, tile.Top() + row + step - 3);
                        }
                    } else {
                        // Renders the row three above the one just pushed; ProcessRow skips
                        // negative rows, so the first three pushes produce no output.
                        ProcessRow(this.kernelSource, tile.Top() + row - 3);
                    }
                }
            }
        }
        ijb().ocb();
    }
    protected override void ReleaseResources() {
        // A whole-image source only wraps the caller's array and is not kept here, so only the
        // streaming buffer needs disposing.
        if (this.kernelSource != null) {
            this.kernelSource.Dispose();
        }
        base.ReleaseResources();
    }
    /// <summary>
    /// Each weight is w(dx)·w(dy) with w(d) = 3·sin(πd)·sin(πd/3)/(π²d²). With spacing 0.5, w(0.5)
    /// = 3·1·0.5/(π²·0.25) ≈ 0.608. The weights are not normalized here; Sample divides by the sum
    /// of the taps it uses.
    /// </summary>
    private static double[,] BuildKernel(double spacingX, double spacingY) {
        int ky, kx;
        double distanceY, distanceX, weightY, weightX;
        double[,] weights = new double[7, 7];
        for (ky = -3; ky <= 3; ky++) {
            distanceY = ky * spacingY;
            weightY = 3d * System.Math.Sin(distanceY * 3.141592653589793) * System.Math.Sin(distanceY * 3.141592653589793 / 3d) / (9.869604401089358 * distanceY * distanceY);
            // Only d = 0 yields 0/0 = NaN. It is replaced by 1, the formula's limit at zero.
            if (double.IsNaN(weightY)) {
                weightY = 1d;
            }
            for (kx = -3; kx <= 3; kx++) {
                distanceX = kx * spacingX;
                weightX = 3d * System.Math.Sin(distanceX * 3.141592653589793) * System.Math.Sin(distanceX * 3.141592653589793 / 3d) / (9.869604401089358 * distanceX * distanceX);
                if (double.IsNaN(weightX)) {
                    weightX = 1d;
                }
                double weight = weightX * weightY;
                // The [x, y] order must match the weight lookups in both Sample methods.
                weights[kx + 3, ky + 3] = weight;
            }
        }
        return weights;
    }
    /// <summary>
    /// Renders source row y: fills a grid for the rectangle that d returns for that row, tile by
    /// tile, and hands each tile to the next step.
    /// </summary>
    private unsafe void ProcessRow(SincResampler.KernelSource source, int y) {
        SincResampler.RowRenderer renderer = new SincResampler.RowRenderer();
        renderer.source = source;
        // Negative rows come from the streaming delay before three rows exist; they produce
        // nothing.
        if (y >= 0) {
            Grid<int> grid;
            int processed;
            CopyStepBase step;
            int right, bottom, total;
            ChannelReader.TransformState transform;
            IntRect bounds = this.d(new IntRect(0, y, sourceWidth, 1));
            if (bounds.GetWidth() > 0 && bounds.GetHeight() > 0) {
                renderer.baseX = bounds.Left();
                renderer.baseY = bounds.Top();
                grid = Allocator.v(AllocationPolicy.Standard).aViFc<int>(bounds.GetWidth(), bounds.GetHeight());
                IntRect tile;
                // The size comes from the grid rather than from bounds, so the loop below clips
                // each tile to bounds.
                IntRect gridRect = new IntRect(bounds.GetLeft(), bounds.GetTop(), grid.d(), grid.v());
                renderer.stride = gridRect.GetWidth();
                processed = 0;
                // The loop ends once the clipped tiles cover this many pixels.
                total = bounds.GetWidth() * bounds.GetHeight();
                renderer.tileWidth = gridRect.GetWidth();
                renderer.tileHeight = gridRect.GetHeight();
                renderer.offsetX = 0;
                renderer.offsetY = 0;
                renderer.scaleX = this.d();
                renderer.scaleY = this.v();
                step = iiz();
                // With bounds 300x1 and a grid 256 wide, the first tile is 256 wide. offsetX then
                // becomes 256, the second tile is clipped to 44, and processed reaches 300.
                while (processed < total) {
                    right = renderer.baseX + renderer.offsetX + renderer.tileWidth;
                    if (right > bounds.Right()) {
                        renderer.tileWidth = renderer.tileWidth - (right - bounds.Right());
                    }
                    bottom = renderer.baseY + renderer.offsetY + renderer.tileHeight;
                    if (bottom > bounds.Bottom()) {
                        renderer.tileHeight = renderer.tileHeight - (bottom - bounds.Bottom());
                    }
                    int[] pixels = grid.c();
                    ChannelReader.TransformState workspace = renderer.workspace;
                    // The transform wrapping FillPixels is created once per renderer and reused
                    // for later tiles.
                    if (workspace == null) {
                        renderer.workspace = transform = new ChannelReader.TransformState(renderer.FillPixels);
                        workspace = transform;
                    }
                    ChannelReader.d(pixels, (int[])null, workspace);
                    tile = new IntRect(renderer.baseX + renderer.offsetX, renderer.baseY + renderer.offsetY, renderer.tileWidth, renderer.tileHeight);
                    // The lock serializes calls to the next step from parallel rows, since it is
                    // shared by every row.
                    lock (step) {
                        step.ProcessTile(tile, grid.c(), tile.GetLocation(), new PackedPoint(tile.Right(), tile.Bottom()));
                    }
                    processed += renderer.tileWidth * renderer.tileHeight;
                    // Multi-row tiles advance downward; single-row tiles advance across and wrap
                    // to the next row at full grid width.
                    if (renderer.tileHeight > 1) {
                        renderer.offsetY = renderer.offsetY + renderer.tileHeight;
                    } else {
                        renderer.offsetX = renderer.offsetX + renderer.tileWidth;
                        if (renderer.offsetX >= bounds.GetWidth()) {
                            renderer.offsetX = 0;
                            renderer.offsetY = renderer.offsetY + 1;
                            renderer.tileWidth = gridRect.GetWidth();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Stores the ring of pixels in a ByteBuffer at four bytes each, alpha first. Unlike the array
    /// source, it weights every pixel, including fully transparent ones.
    /// </summary>
    private sealed class StreamedKernelSource : SincResampler.KernelSource {
        private ByteBuffer buffer;
        private int writePosition;
        private int lastRow;
        public StreamedKernelSource(int width, int height, double[,] kernel) : base(width, height, kernel) {
        }
        public override void Allocate(int size) {
            // Size is in pixels, so four bytes are reserved per pixel.
            this.buffer = ByteBufferFactory.d((long)(size * 4));
        }
        public override void PushRows(int[] pixels, int offset, int count, int row) {
            // Wrap is tested only before a push, so each push is written contiguously and must fit
            // in the space left.
            if (this.writePosition == this.buffer.sziFv() / 4) {
                this.writePosition = 0;
            }
            this.buffer.sziFd((long)(this.writePosition * 4), SeekMode.Begin);
            byte[] bytes = new byte[4];
            for (int i = 0; i < count; i++) {
                int pixel = pixels[offset++];
                // Alpha is written first, from the top byte, matching the order Sample reads back.
                bytes[0] = (byte)(pixel >> 24);
                bytes[1] = (byte)(pixel >> 16);
                bytes[2] = (byte)(pixel >> 8);
                bytes[3] = (byte)pixel;
                this.buffer.sziFd(bytes);
                this.writePosition++;
            }
            // Together with writePosition, this anchors Sample's row lookup.
            this.lastRow = row;
        }
        public override int Sample(int x, int y) {
            double weightSum;
            long rowStart;
            byte[] bytes;
            double weight;
            int red, green, blue, alpha, sampleY, sampleX;
            double alphaSum, redSum, greenSum, blueSum;
            // The window is clamped to the image, so edge pixels use fewer taps and the division
            // by weightSum keeps their scale.
            int minX = System.Math.Max(0, x - 3);
            int maxY;
            int maxX = System.Math.Min(kernelWidth - 1, x + 3);
            int minY = System.Math.Max(0, y - 3);
            maxY = System.Math.Min(kernelHeight - 1, y + 3);
            // Steps back from the write position by the rows pushed after maxY. Width 100, ring
            // 700, writePosition 300 after row 10, maxY 9: after the first decrement, row 9 starts
            // at 100 and row 8 at 0. Row 7 computes to -100 and wraps to 600.
            rowStart = this.writePosition - (this.lastRow - maxY) * kernelWidth;
            alphaSum = 0d;
            redSum = 0d;
            greenSum = 0d;
            blueSum = 0d;
            weightSum = 0d;
            for (sampleY = maxY; sampleY >= minY; sampleY--) {
                rowStart -= kernelWidth;
                if (rowStart < 0L) {
                    rowStart = this.buffer.sziFv() / 4 - kernelWidth;
                }
                this.buffer.sziFd((rowStart + minX) * 4L, SeekMode.Begin);
                bytes = new byte[4];
                for (sampleX = minX; sampleX <= maxX; sampleX++) {
                    weight = kernel[sampleX - x + 3, sampleY - y + 3];
                    this.buffer.sziFd(bytes);
                    byte pixelAlpha = bytes[0];
                    byte pixelRed = bytes[1];
                    byte pixelGreen = bytes[2];
                    byte pixelBlue = bytes[3];
                    alphaSum += weight * pixelAlpha;
                    redSum += weight * pixelRed;
                    greenSum += weight * pixelGreen;
                    blueSum += weight * pixelBlue;
                    weightSum += weight;
                }
            }
            // Adding 0.5 before truncation rounds the average. Negative kernel lobes can push sums
            // outside 0-255, which the clamps below correct.
            red = (int)(redSum / weightSum + 0.5);
            green = (int)(greenSum / weightSum + 0.5);
            blue = (int)(blueSum / weightSum + 0.5);
            alpha = (int)(alphaSum / weightSum + 0.5);
            if (red < 0) {
                red = 0;
            }
            if (green < 0) {
                green = 0;
            }
            if (blue < 0) {
                blue = 0;
            }
            if (alpha < 0) {
                alpha = 0;
            }
            if (red > 255) {
                red = 255;
            }
            if (green > 255) {
                green = 255;
            }
            if (blue > 255) {
                blue = 255;
            }
            if (alpha > 255) {
                alpha = 255;
            }
            return alpha << 24 | red << 16 | green << 8 | blue;
        }
        /// <summary>
        /// First holds writePosition and second holds lastRow; RestoreState reads the same slots.
        /// </summary>
        public override void SaveState(SincResampler.SourceState state) {
            state.SetSecond(this.lastRow);
            state.SetFirst(this.writePosition);
        }
        public override void RestoreState(SincResampler.SourceState state) {
            this.lastRow = state.GetSecond();
            this.writePosition = state.GetFirst();
        }
        protected override void ReleaseManaged() {
            this.buffer.Dispose();
            base.ReleaseManaged();
        }
    }
    /// <summary>
    /// A rolling source of image rows: Allocate sets the capacity in pixels, PushRows appends a run
    /// of pixels for a row, and Sample returns a kernel-filtered ARGB value at integer source
    /// coordinates.
    /// </summary>
    private abstract class KernelSource : DisposableBase {
        protected readonly double[,] kernel;
        /// <summary>
        /// kernelWidth and kernelHeight receive the source image size from the constructor; they
        /// serve as the row length and as clamping limits.
        /// </summary>
        protected readonly int kernelWidth;
        protected readonly int kernelHeight;
        public abstract void Allocate(int size);
        public abstract void PushRows(int[] pixels, int offset, int count, int row);
        public abstract int Sample(int x, int y);
        public abstract void SaveState(SincResampler.SourceState state);
        public abstract void RestoreState(SincResampler.SourceState state);
        protected KernelSource(int width, int height, double[,] kernel) {
            this.kernel = kernel;
            kernelWidth = width;
            kernelHeight = height;
        }
    }
    /// <summary>
    /// Holds the tile's position inside a row's bounds plus the coordinate scales used by
    /// FillPixels.
    /// </summary>
    private sealed class RowRenderer {
        public SincResampler.KernelSource source;
        public int stride;
        public double scaleX;
        public int baseX;
        public int offsetX;
        public double scaleY;
        public int baseY;
        public int offsetY;
        public int tileWidth;
        public int tileHeight;
        public ChannelReader.TransformState workspace;
        public RowRenderer() {
        }
        internal unsafe void FillPixels(int* pixels, int* secondary) {
            for (int row = 0; row < this.tileHeight; row++) {
                // stride is the grid width, which can exceed the clipped tileWidth.
                int rowStart = row * this.stride;
                for (int column = 0; column < this.tileWidth; column++) {
                    // Maps the output pixel centre through the scale and truncates it. With scale
                    // 0.5 and column 3 at base 0, (int)(0.5·3.5) = 1.
                    int x = (int)(this.scaleX * (column + this.baseX + this.offsetX + 0.5));
                    int y = (int)(this.scaleY * (row + this.baseY + this.offsetY + 0.5));
                    pixels[column + rowStart] = source.Sample(x, y);
                }
            }
        }
    }
    /// <summary>
    /// Holds the two positions a kernel source needs to resume; Save/RestoreState fill and read
    /// them.
    /// </summary>
    private sealed class SourceState {
        private int first;
        private int second;
        public SourceState() {
        }
        public int GetFirst() {
            return first;
        }
        public void SetFirst(int value) {
            first = value;
        }
        public int GetSecond() {
            return second;
        }
        public void SetSecond(int value) {
            second = value;
        }
    }
    /// <summary>
    /// Samples either a ring of pushed rows or the caller's whole image array.
    /// </summary>
    private sealed class ArrayKernelSource : SincResampler.KernelSource {
        private int[] buffer;
        private int writePosition;
        private int lastRow;
        public ArrayKernelSource(int width, int height, double[,] kernel) : base(width, height, kernel) {
        }
        /// <summary>
        /// Setting writePosition to the array end and lastRow to the last row makes Sample resolve
        /// row maxY to maxY·width. Width 10, height 5, maxY 4: 50 - 0·10, then minus 10, gives 40.
        /// </summary>
        public void SetSamples(int[] samples) {
            buffer = samples;
            this.lastRow = samples.Length / kernelWidth - 1;
            this.writePosition = buffer.Length;
        }
        public override void Allocate(int size) {
            // Can throw OutOfMemoryException, which ProcessTile catches to switch to the streamed
            // source.
            buffer = new int[size];
        }
        public override void PushRows(int[] pixels, int offset, int count, int row) {
            if (this.writePosition == buffer.Length) {
                this.writePosition = 0;
            }
            // The copy needs the whole run to fit before the buffer end, because wrapping happens
            // only at the start of a push.
            System.Array.Copy(pixels, offset, buffer, this.writePosition, count);
            this.writePosition += count;
            this.lastRow = row;
        }
        public override int Sample(int x, int y) {
            double weightSum;
            int rowStart, sampleX;
            double weight;
            int red, green, blue, alpha, sampleY;
            double alphaSum, redSum, greenSum, blueSum;
            int maxY;
            int[] samples;
            byte pixelAlpha;
            int minX = System.Math.Max(0, x - 3);
            int maxX = System.Math.Min(kernelWidth - 1, x + 3);
            int minY = System.Math.Max(0, y - 3);
            maxY = System.Math.Min(kernelHeight - 1, y + 3);
            rowStart = this.writePosition - (this.lastRow - maxY) * kernelWidth;
            alphaSum = 0d;
            redSum = 0d;
            greenSum = 0d;
            blueSum = 0d;
            weightSum = 0d;
            samples = buffer;
            double[,] weights = kernel;
            // Precomputed offsets turn source coordinates into kernel indices 0..6.
            int yOffset = -y + 3;
            int xOffset = -x + 3;
            for (sampleY = maxY; sampleY >= minY; sampleY--) {
                rowStart -= kernelWidth;
                if (rowStart < 0) {
                    rowStart = samples.Length - kernelWidth;
                }
                int kernelRow = sampleY + yOffset;
                for (sampleX = minX; sampleX <= maxX; sampleX++) {
                    weight = weights[sampleX + xOffset, kernelRow];
                    int pixel = samples[sampleX + rowStart];
                    pixelAlpha = (byte)(pixel >> 24);
                    byte pixelRed = (byte)(pixel >> 16);
                    byte pixelGreen = (byte)(pixel >> 8);
                    byte pixelBlue = (byte)pixel;
                    // Fully transparent neighbours add neither colour nor weight, so they do not
                    // pull colour toward black.
                    if (pixelAlpha > 0) {
                        alphaSum += weight * pixelAlpha;
                        redSum += weight * pixelRed;
                        greenSum += weight * pixelGreen;
                        blueSum += weight * pixelBlue;
                        weightSum += weight;
                    }
                }
            }
            red = (int)(redSum / weightSum + 0.5);
            green = (int)(greenSum / weightSum + 0.5);
            blue = (int)(blueSum / weightSum + 0.5);
            alpha = (int)(alphaSum / weightSum + 0.5);
            if (red < 0) {
                red = 0;
            }
            if (green < 0) {
                green = 0;
            }
            if (blue < 0) {
                blue = 0;
            }
            if (alpha < 0) {
                alpha = 0;
            }
            if (red > 255) {
                red = 255;
            }
            if (green > 255) {
                green = 255;
            }
            if (blue > 255) {
                blue = 255;
            }
            if (alpha > 255) {
                alpha = 255;
            }
            return alpha << 24 | red << 16 | green << 8 | blue;
        }
        public override void SaveState(SincResampler.SourceState state) {
            state.SetSecond(this.lastRow);
            state.SetFirst(this.writePosition);
        }
        public override void RestoreState(SincResampler.SourceState state) {
            this.lastRow = state.GetSecond();
            this.writePosition = state.GetFirst();
        }
    }
    private sealed class RowWorker {
        public SincResampler owner;
        public SincResampler.ArrayKernelSource source;
        public RowWorker() {
        }
        internal void RenderRow(int row) {
            owner.ProcessRow(this.source, row);
        }
    }
}
/// <summary>
/// Reads a curve of type 0-4 with its parameters and evaluates it piecewise.
/// </summary>
internal sealed class ParametricToneCurve : BisectionSolver {
    private short functionType;
    public ParametricToneCurve() {
    }
    public override void Read(BinaryStreamReader reader) {
        eco = (ChunkId)(int)reader.ReadUInt32Be();
        // Throws when the signature is not Para.
        ValidateSignature();
        ecp = reader.ReadUInt32Be();
        this.functionType = (short)reader.ReadUInt16Be();
        // A second 16-bit field is read only to advance the reader.
        reader.ReadUInt16Be();
        short type = this.functionType;
        ushort parameterCount;
        // Types 0-4 take 1, 3, 4, 5 and 7 parameters; for any other type nothing is read and
        // samples is left unchanged.
        switch (type) {
        case 0:
            parameterCount = 1;
            break;
        case 1:
            parameterCount = 3;
            break;
        case 2:
            parameterCount = 4;
            break;
        case 3:
            parameterCount = 5;
            break;
        case 4:
            parameterCount = 7;
            break;
        default:
            parameterCount = 0;
            break;
        }
        if (parameterCount != 0) {
            samples = reader.ReadFixedPoint16s(parameterCount);
        }
    }
    /// <summary>
    /// Unknown types, which EvaluateAt treats as identity, report true; the piecewise types 1-4
    /// report false.
    /// </summary>
    public override bool Reset() {
        switch (this.functionType) {
        case 0:
            return CurveMath.d(samples[0]);
        case 1:
        case 2:
        case 3:
        case 4:
            return false;
        default:
            return true;
        }
    }
    /// <summary>
    /// Type 0 with p0 = 2.2 and x = 0.5 gives 0.5^2.2 ≈ 0.218. Types 3 and 4 switch at p4 to a
    /// linear segment with slope p3.
    /// </summary>
    public override float EvaluateAt(float x) {
        x = CurveMath.v(x);
        float[] p = samples;
        switch (this.functionType) {
        case 0:
            return (float)System.Math.Pow((double)x, (double)p[0]);
        case 1:
            // -p2/p1 is where p1·x + p2 reaches zero, so Pow gets a non-negative base above it.
            // With p1 = 1 and p2 = -0.1, values below 0.1 return 0.
            if (x >= -p[2] / p[1]) {
                return (float)System.Math.Pow((double)(p[1] * x + p[2]), (double)p[0]);
            }
            return 0f;
        case 2:
            if (x >= -p[2] / p[1]) {
                return (float)System.Math.Pow((double)p[1] * (double)x + p[2], (double)p[0]) + p[3];
            }
            return p[3];
        case 3:
            if (x >= p[4]) {
                return (float)System.Math.Pow((double)p[1] * (double)x + p[2], (double)p[0]);
            }
            return p[3] * x;
        case 4:
            if (x >= p[4]) {
                return (float)System.Math.Pow((double)p[1] * (double)x + p[2], (double)p[0]) + p[5];
            }
            return p[3] * x + p[6];
        default:
            return x;
        }
    }
    protected override void ValidateSignature() {
        if (eco != ChunkId.Para) {
            throw new ChunkFormatException2();
        }
    }
}
/// <summary>
/// Each packed field is a delta added to a running index modulo 2^bits, and the palette maps the
/// index to a colour. The running index carries over between calls until ResetState.
/// </summary>
internal sealed class BitUnpacker : PixelDecoderBase {
    private byte accumulator;
    private readonly byte mask;
    private readonly int[] palette;
    public BitUnpacker(int bitsPerSample, int width, int height, int[] palette, IntRect bounds) : base(bitsPerSample, width, height, bounds) {
        // For 4 bits per sample, the mask is 0x0F.
        this.mask = (byte)((1 << bitsPerSample) - 1);
        this.palette = palette;
    }
    protected override void UnpackIndices(object destination, ref int position, byte[] data, int offset, int bitOffset, int count) {
        byte value;
        int bits, index, unitBits, samplesInUnit;
        byte bitMask;
        int[] output = destination as int[];
        int stride = rtiFv();
        bits = this.d();
        // Fields of up to 8 bits are read from one byte at a time.
        unitBits = bits <= 8 ? 8 : bits;
        bitMask = this.mask;
        value = this.accumulator;
        int[] colors = this.palette;
        while (count > 0) {
            // Counts the fields left in the current unit. With 2-bit fields at bitOffset 2, (8 -
            // 2)/2 = 3.
            samplesInUnit = System.Math.Min(count, (unitBits - bitOffset) / bits);
            byte current = data[offset];
            for (index = 1; index <= samplesInUnit; index++) {
                // Fields are read from the most significant end. With 2 bits, offset 0 and index
                // 1, the shift is 6, which selects the top two bits.
                byte delta = (byte)(current >> unitBits - bitOffset - index * bits & bitMask);
                value += delta;
                // Masking wraps the sum. With 2 bits, 3 + 2 = 5, and 5 & 3 = 1.
                value &= bitMask;
                output[position++] = colors[value];
            }
            bitOffset += samplesInUnit * bits;
            if (bitOffset == unitBits) {
                bitOffset = 0;
                // The offset advances by stride only after the whole unit is consumed.
                offset += stride;
            }
            count -= samplesInUnit;
        }
        // Saved so the next call continues the same delta chain.
        this.accumulator = value;
    }
    /// <summary>
    /// Zeroing starts the next delta chain from index 0.
    /// </summary>
    protected override void ResetState() {
        this.accumulator = 0;
    }
    /// <summary>
    /// Walks the fields exactly as UnpackIndices does, without output, because each later index
    /// depends on every earlier delta.
    /// </summary>
    protected override void SkipIndices(byte[] data, int offset, int bitOffset, int count) {
        int bits;
        byte value;
        int index, unitBits, samplesInUnit;
        byte bitMask;
        int stride = rtiFv();
        bits = this.d();
        unitBits = bits <= 8 ? 8 : bits;
        bitMask = this.mask;
        value = this.accumulator;
        while (count > 0) {
            samplesInUnit = System.Math.Min(count, (unitBits - bitOffset) / bits);
            byte current = data[offset];
            for (index = 1; index <= samplesInUnit; index++) {
                byte delta = (byte)(current >> unitBits - bitOffset - index * bits & bitMask);
                value += delta;
                value &= bitMask;
            }
            bitOffset += samplesInUnit * bits;
            if (bitOffset == unitBits) {
                bitOffset = 0;
                offset += stride;
            }
            count -= samplesInUnit;
        }
        this.accumulator = value;
    }
}
/// <summary>
/// A plain Collection of Item3 with no added behaviour.
/// </summary>
internal sealed class ItemCollection5 : System.Collections.ObjectModel.Collection<Item3> {
    public ItemCollection5() {
    }
}
/// <summary>
/// Only forwards the options to ProcessorBase.
/// </summary>
internal abstract class ParameterizedBase : ProcessorBase {
    protected ParameterizedBase(ProcessorOptions2 options) : base(options) {
    }
}
