using System;
using System.Threading.Tasks;
using SelneNo;

/// <summary>
/// Shrinks an ARGB image by averaging a block of source pixels into each target pixel, with target
/// rows run in parallel. Source pixels may come in horizontal bands. A target row whose source rows
/// run past the current band saves its partial sums in the state and finishes on the next call.
/// </summary>
internal sealed class PixelResampler<TPixel>
    where TPixel : struct {
    
    private bool useArgb64;
    
    private PixelResampler<TPixel>.IPixelAccumulator accumulator;
    
    private readonly IPartialArgb32PixelLoader loader;
    
    private int[] pixelCounts;
    
    private PixelResampler<TPixel>.Contribution[] contributions;
    
    private int sourceWidth;
    
    private int sourceHeight;
    
    private int targetWidth;
    
    private int targetHeight;
    
    private double horizontalRatio;
    
    private double verticalRatio;
    
    private PixelResampler<TPixel>.ResampleState state;
    
    private int resumeRow;
    
    private int resumeCount;
    
    private PixelResampler<TPixel>.Accumulator[] resumeRows;

    public PixelResampler(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, double horizontalRatio, double verticalRatio, IPartialArgb32PixelLoader loader) {
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.targetWidth = targetWidth;
        this.targetHeight = targetHeight;
        this.horizontalRatio = horizontalRatio;
        this.verticalRatio = verticalRatio;
        // TPixel must be long (16-bit channels) or int (8-bit channels). Any other type fails at
        // the array casts through object.
        this.useArgb64 = typeof(TPixel) == typeof(long);
        this.ComputeContributions(targetWidth, targetHeight);
        this.state = new PixelResampler<TPixel>.ResampleState();
        this.loader = loader;
    }

    public object GetState() {
        return this.state;
    }

    /// <summary>
    /// value must be a ResampleState from GetState, or the cast throws.
    /// </summary>
    public void SetState(object value) {
        this.state = ((PixelResampler<TPixel>.ResampleState)(value));
    }

    public PixelResampler<TPixel>.Contribution[] GetContributions() {
        return this.contributions;
    }

    public int[] GetPixelCounts() {
        return this.pixelCounts;
    }

    private void ComputeContributions(int columns, int rows) {
        double horizontal = this.horizontalRatio;
        double vertical = this.verticalRatio;
        int[] counts = new int[columns];
        int previous = 0;
        // counts[h] = floor((h+1)*ratio) - floor(h*ratio), so the counts add up to
        // floor(columns*ratio). A ratio of 2.5 gives 2, 3, 2, 3.
        int current = ((int)(horizontal));
        for (int h = 0; (h < columns); h++) {
            counts[h] = (current - previous);
            previous = current;
            current = ((int)(((h + 2) * horizontal)));
        }
        // With a ratio below 1, column 0 would get no source pixel. It takes one from the last
        // column that had exactly one, so the total stays the same. A ratio of 0.5 turns 0,1,0,1
        // into 1,1,0,0.
        if ((counts[0] == 0)) {
            counts[0] = 1;
            for (int h = (columns - 1); (h > 0); h--) {
                if ((counts[h] == 1)) {
                    counts[h] = 0;
                    break;
                }
            }
        }
        PixelResampler<TPixel>.Contribution[] items = new PixelResampler<TPixel>.Contribution[rows];
        previous = 0;
        current = ((int)(vertical));
        int offset = 0;
        for (int h = 0; (h < rows); h++) {
            PixelResampler<TPixel>.Contribution item = new PixelResampler<TPixel>.Contribution();
            // Length is the number of source rows feeding this target row, by the same floor
            // difference. Offset is the image index of the first pixel of those rows.
            item.SetLength((current - previous));
            item.SetOffset(offset);
            offset = (offset + (item.GetLength() * this.sourceWidth));
            previous = current;
            current = ((int)(((h + 2) * vertical)));
            items[h] = item;
        }
        // Row 0 always reads at least one source row, as column 0 does.
        if ((items[0].GetLength() == 0)) {
            items[0].SetLength(1);
        }
        // Row 0 starts at 0 and each later row adds its own length. Lengths 2,3,2 give starts
        // 0,3,5.
        int start = -items[0].GetLength();
        for (int h = 0; (h < items.Length); h++) {
            PixelResampler<TPixel>.Contribution item = items[h];
            start = (start + item.GetLength());
            item.SetStart(start);
        }
        this.pixelCounts = counts;
        this.contributions = items;
    }

    /// <summary>
    /// Pixel indices are relative to the current band buffer, which holds pixelCount pixels
    /// starting at pixelOffset in the full image.
    /// </summary>
    private void ResampleRow(int row, int firstRow, int pixelOffset, int pixelCount, int width, int height, int stride) {
        unchecked {
            PixelResampler<TPixel>.Contribution contribution = this.contributions[row];
            int rowCount = contribution.GetLength();
            // A zero-length row is written by the copy loop at the end of an earlier row.
            if ((rowCount == 0)) {
                return;
            }
            int column = 0;
            int firstIndex = 1;
            PixelResampler<TPixel>.Accumulator[] sums = new PixelResampler<TPixel>.Accumulator[width];
            // The first row of a band resumes from the sums the last band saved for it. rowCount
            // becomes the saved remainder and the loop starts at 0, so it runs remainder+1 times.
            // A length of 3 stopped at index 2 saves 1, and the resume covers the last two source
            // rows.
            if (((row == firstRow) 
                        && ((this.resumeRow == row) 
                        && (this.resumeRows != null)))) {
                lock (this.state) {
                    if ((this.resumeRows != null)) {
                        sums = this.resumeRows;
                    }
                    int key = this.resumeCount;
                    rowCount = key;
                    firstIndex = 0;
                }
            }
            int count;
            bool interrupted = false;
            int stopIndex = rowCount;
            // The resumed remainder of the first row begins the band at buffer index 0. Other rows
            // turn their image offset into a buffer index.
            int rowStart = ((row == firstRow) ? 0 : (contribution.GetOffset() - pixelOffset));
            for (int x = 0; (x < width); x++) {
                count = this.pixelCounts[x];
                PixelResampler<TPixel>.Accumulator sum = sums[x];
                long first = sum.GetFirstSum();
                long second = sum.GetSecondSum();
                long third = sum.GetThirdSum();
                long fourth = sum.GetFourthSum();
                int samples = sum.GetSampleCount();
                int position = rowStart;
                for (int index = firstIndex; (index <= rowCount); index++) {
                    int pixel = (position + column);
                    // This source pixel is not in the buffer yet, so the rest of the row waits for
                    // the next band.
                    if ((pixel >= pixelCount)) {
                        interrupted = true;
                        stopIndex = index;
                        break;
                    }
                    for (int k = 1; (k <= count); k++) {
                        // Adds count adjacent pixels of one source row. The outer step then moves
                        // one source width down.
                        this.accumulator.Accumulate(pixel, ref first, ref second, ref third, ref fourth, ref samples);
                        pixel = (pixel + 1);
                    }
                    position = (position + stride);
                }
                sums[x] = new PixelResampler<TPixel>.Accumulator(first, second, third, fourth, samples);
                column = (column + count);
            }
            // Saved under a lock because rows run in parallel. Nothing is written for this row
            // until it completes.
            if (interrupted) {
                lock (this.state) {
                    this.SaveState(row, (rowCount - stopIndex), sums);
                }
                return;
            }
            TPixel[] pixels = new TPixel[width];
            for (int x = 0; (x < width); x++) {
                int columnCount = this.pixelCounts[x];
                PixelResampler<TPixel>.Accumulator sum = sums[x];
                long first = sum.GetFirstSum();
                long second = sum.GetSecondSum();
                long third = sum.GetThirdSum();
                long fourth = sum.GetFourthSum();
                // Transparent pixels are not counted as samples. With no samples the divisor is 1
                // and every channel is 0.
                if (((contribution.GetLength() > 0) 
                            && (columnCount > 0))) {
                    int divisor = ((sum.GetSampleCount() > 0) ? sum.GetSampleCount() : 1);
                    long alpha = (first 
                                / divisor);
                    long red = (second 
                                / divisor);
                    long green = (third 
                                / divisor);
                    long blue = (fourth 
                                / divisor);
                    // Means of 16-bit channels fit in 16 bits and are packed alpha, red, green,
                    // blue from high to low.
                    if (this.useArgb64) {
                        pixels[x] = ((TPixel)((object)(((alpha << 48) 
                                        | (red << 32)) 
                                        | ((green << 16) | blue))));
                    }
                    else {
                        pixels[x] = ((TPixel)((object)((((byte)(alpha)) << 24) 
                                        | ((((byte)(red)) << 16) 
                                        | ((((byte)(green)) << 8) | ((byte)(blue)))))));
                    }
                }
                else {
                    // A column with no source pixels repeats its left neighbour. Column 0 always
                    // has at least one.
                    if (((columnCount <= 0) 
                                && (x > 0))) {
                        pixels[x] = pixels[(x - 1)];
                    }
                }
            }
            // Writes the row, then repeats it for each following zero-length target row. It stops
            // at the next row with its own source rows, or at the end. Loader calls are serialized
            // by locking the loader.
            bool subProcess = false;
            int target = row;
            while (!(subProcess)) {
                lock (this.loader) {
                    if (this.useArgb64) {
                        ((IPartialArgb64PixelLoader)(this.loader)).Process64(new Rectangle(0, target, width, 1), ((long[])((object)(pixels))), new Point(0, target), new Point(width, (target + 1)));
                    }
                    else {
                        this.loader.Process(new Rectangle(0, target, width, 1), ((int[])((object)(pixels))), new Point(0, target), new Point(width, (target + 1)));
                    }
                }
                target = (target + 1);
                if (((target >= this.contributions.Length) 
                            || (target >= height))) {
                    break;
                }
                subProcess = (this.contributions[target].GetLength() != 0);
            }
        }
    }

    /// <summary>
    /// A rect shorter than the source means pixels is one band covering ceil(height /
    /// verticalRatio) target rows. For example, 100 rows at a ratio of 2.5 give 40.
    /// </summary>
    public void Resample(Rectangle rect, TPixel[] pixels) {
        this.accumulator = (!(this.useArgb64) ? ((PixelResampler<TPixel>.IPixelAccumulator)(new PixelResampler<TPixel>.Argb32Accumulator(((int[])((object)(pixels)))))) : ((PixelResampler<TPixel>.IPixelAccumulator)(new PixelResampler<TPixel>.Argb64Accumulator(((long[])((object)(pixels)))))));
        // Taken before the rows run, so a row cut off in this call cannot change what the first
        // row resumes from.
        this.resumeRow = this.state.GetStartRow();
        this.resumeCount = this.state.GetRowCount();
        this.resumeRows = this.state.GetRows();
        if ((rect.Height < this.sourceHeight)) {
            unchecked {
                int height = rect.Height;
                int firstRow = this.state.GetStartRow();
                int rowCount = ((int)(Math.Ceiling((height * (1d / this.verticalRatio)))));
                int endRow = (firstRow + rowCount);
                // Cleared so that only a row cut off in this band can set it.
                this.state.HasResult = false;
                int pixelOffset = this.state.GetPixelOffset();
                int pixelCount = (height * rect.Width);
                Parallel.For(firstRow, endRow, delegate (int row) {
                    this.ResampleRow(row, firstRow, pixelOffset, pixelCount, this.targetWidth, this.targetHeight, this.sourceWidth);
                });
                PixelResampler<TPixel>.ResampleState current = this.state;
                // Parallel.For has returned, so every row of this band is done. The next band's
                // indices begin after this one.
                current.SetPixelOffset((current.GetPixelOffset() + pixelCount));
                // With no row cut off, the next band starts at endRow with nothing pending.
                if ((this.state.HasResult != true)) {
                    this.state.SetStartRow(endRow);
                    this.state.SetRowCount(0);
                    this.state.SetColumnOffset(0);
                    this.state.SetRows(null);
                }
            }
        }
        else {
            // The whole image is in one buffer, so all target rows are computed from offset 0.
            Parallel.For(0, this.targetHeight, new System.Action<int>(this.ResampleAllRow));
        }
    }

    private void SaveState(int row, int rowCount, PixelResampler<TPixel>.Accumulator[] rows) {
        this.state.SetStartRow(row);
        this.state.SetRowCount(rowCount);
        this.state.SetRows(rows);
        this.state.HasResult = true;
    }

    private void ResampleAllRow(int row) {
        this.ResampleRow(row, 0, 0, (this.sourceWidth * this.sourceHeight), this.targetWidth, this.targetHeight, this.sourceWidth);
    }

    private sealed class Argb64Accumulator : PixelResampler<TPixel>.IPixelAccumulator {
        
        private long[] values;
        
        public Argb64Accumulator(long[] values) {
            this.values = values;
        }
        
        public void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count) {
            long pixel = this.values[index];
            long pixelAlpha = ((pixel >> 48)
                        & ushort.MaxValue);
            // Pixels with zero alpha are skipped, so they neither darken the mean nor count as
            // samples. Channels are 16 bits with alpha on top.
            if ((pixelAlpha > 0)) {
                alpha = (alpha + ((ushort)(pixelAlpha)));
                red = (red + ((ushort)((pixel >> 32))));
                green = (green + ((ushort)((pixel >> 16))));
                blue = (blue + ((ushort)(pixel)));
                count = (count + 1);
            }
        }
    }

    internal sealed class Contribution {
        
        private int start;
        
        private int length;
        
        private int offset;
        
        public int GetStart() {
            return this.start;
        }
        
        public void SetStart(int value) {
            this.start = value;
        }
        
        public int GetLength() {
            return this.length;
        }
        
        public void SetLength(int value) {
            this.length = value;
        }
        
        public int GetOffset() {
            return this.offset;
        }
        
        public void SetOffset(int value) {
            this.offset = value;
        }
    }

    private sealed class Argb32Accumulator : PixelResampler<TPixel>.IPixelAccumulator {
        
        private int[] values;
        
        public Argb32Accumulator(int[] values) {
            this.values = values;
        }
        
        public void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count) {
            unchecked {
                try {
                    unchecked {
                        int pixel = unchecked((int)(this.values[index]));
                        int pixelAlpha = unchecked(((pixel >> 24) 
                                    & byte.MaxValue));
                        // Same rule as the 64-bit path, with 8-bit channels. Exceptions are
                        // written to the console and rethrown.
                        if ((pixelAlpha > 0)) {
                            alpha = (alpha + ((byte)(pixelAlpha)));
                            red = (red + ((byte)((pixel >> 16))));
                            green = (green + ((byte)((pixel >> 8))));
                            blue = (blue + ((byte)(pixel)));
                            count = (count + 1);
                        }
                    }
                }
                catch (Exception exception) {
                    System.Console.WriteLine(exception);
                    throw;
                }
            }
        }
    }

    private sealed class ResampleState {
        
        private PixelResampler<TPixel>.Accumulator[] rows;
        
        private int startRow;
        
        private int rowCount;
        
        private int columnOffset;
        
        private int pixelOffset;
        
        public bool HasResult;
        
        public PixelResampler<TPixel>.Accumulator[] GetRows() {
            return this.rows;
        }
        
        public void SetRows(PixelResampler<TPixel>.Accumulator[] value) {
            this.rows = value;
        }
        
        public int GetStartRow() {
            return this.startRow;
        }
        
        public void SetStartRow(int value) {
            this.startRow = value;
        }
        
        public int GetRowCount() {
            return this.rowCount;
        }
        
        public void SetRowCount(int value) {
            this.rowCount = value;
        }
        
        public int GetColumnOffset() {
            return this.columnOffset;
        }
        
        public void SetColumnOffset(int value) {
            this.columnOffset = value;
        }
        
        public int GetPixelOffset() {
            return this.pixelOffset;
        }
        
        public void SetPixelOffset(int value) {
            this.pixelOffset = value;
        }
    }

    private struct Accumulator {
        
        private long firstSum;
        
        private long secondSum;
        
        private long thirdSum;
        
        private long fourthSum;
        
        private int sampleCount;

        public Accumulator(long first, long second, long third, long fourth, int samples) {
            this.firstSum = 0;
            this.secondSum = 0;
            this.thirdSum = 0;
            this.fourthSum = 0;
            this.sampleCount = 0;
            this.SetFirstSum(first);
            this.SetSecondSum(second);
            this.SetThirdSum(third);
            this.SetFourthSum(fourth);
            this.SetSampleCount(samples);
        }

        public long GetFirstSum() {
            return this.firstSum;
        }

        public void SetFirstSum(long value) {
            this.firstSum = value;
        }

        public long GetSecondSum() {
            return this.secondSum;
        }

        public void SetSecondSum(long value) {
            this.secondSum = value;
        }

        public long GetThirdSum() {
            return this.thirdSum;
        }

        public void SetThirdSum(long value) {
            this.thirdSum = value;
        }

        public long GetFourthSum() {
            return this.fourthSum;
        }

        public void SetFourthSum(long value) {
            this.fourthSum = value;
        }

        public int GetSampleCount() {
            return this.sampleCount;
        }

        public void SetSampleCount(int value) {
            this.sampleCount = value;
        }
    }

    private interface IPixelAccumulator {
        
        void Accumulate(int index, ref long alpha, ref long red, ref long green, ref long blue, ref int count);
    }
}
