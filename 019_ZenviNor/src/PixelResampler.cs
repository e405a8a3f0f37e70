/*
 * Shrinks a bufferScanWidth × bufferHeight ARGB image to rasterWidth × rasterHeight by averaging
 * each channel over blocks of source pixels, and hands every reduced row to hatchBuffer as a
 * one-row region. The constructor fixes the block widths and heights once through
 * CalculateReductionRate. FillRegion averages everything in one pass when a call covers the whole
 * buffer height. Otherwise it takes scanlines in bands: StoreScanLine adds each line to the
 * per-column sums in currentScanLine, and StoreData averages and emits a reduced row each time the
 * source y reaches the end of the current block. GetValue and SetValue save and restore that
 * accumulator state between bands.
 */
using System;
using ZenviNor;

/// <summary>
/// Reduces incoming scanlines by averaging blocks of pixels and passes the reduced rows to a region filler
/// </summary>
internal sealed class PixelResampler : ResamplerBase, IValueHolder
{
    private readonly IRegionFiller hatchBuffer;
    private readonly int reducedHeight;
    private readonly int reducedWidth;
    private readonly int bufferScanWidth;
    private readonly int bufferHeight;
    /// <summary>
    /// Holds the last averaged row; StoreData reuses it for columns with width 0 and for rows with
    /// height 0, and Reset zeroes it.
    /// </summary>
    private readonly int[] reducedRow;
    private readonly ChannelAccumulator currentScanLine;
    private readonly ChannelAccumulator tempScanLine;
    /// <summary>
    /// One entry per reduced column and per reduced row, holding the number of source pixels each
    /// covers; entries of 0 mean "repeat the previous one".
    /// </summary>
    private int[] reducedScanWidthsForBlock;
    private int[] reducingHeightPerBlock;

    public PixelResampler(int bufferScanWidth, int bufferHeight, int rasterWidth, int rasterHeight, IRegionFiller hatchBuffer, CacheNode cache)
        : base(bufferScanWidth, bufferHeight, rasterWidth, rasterHeight, hatchBuffer, cache)
    {
        this.bufferScanWidth = bufferScanWidth;
        this.bufferHeight = bufferHeight;
        this.reducedWidth = rasterWidth;
        this.reducedHeight = rasterHeight;
        this.CalculateReductionRate(rasterWidth, rasterHeight, bufferScanWidth, bufferHeight);
        this.hatchBuffer = hatchBuffer;
        this.reducedRow = new int[rasterWidth];
        this.currentScanLine = new ChannelAccumulator(bufferScanWidth);
        this.tempScanLine = new ChannelAccumulator(bufferScanWidth);
    }

    /// <summary>
    /// Returns a copy of the current <see cref="ChannelAccumulator"/> as <see cref="object"/>
    /// </summary>
    public object GetValue()
    {
        // The same tempScanLine object is returned on every call, so a later GetValue overwrites
        // what an earlier caller holds.
        tempScanLine.CopyFrom(currentScanLine);
        return tempScanLine;
    }

    /// <summary>
    /// Write the data of <see cref="ChannelAccumulator"/> as <see cref="object"/> to the current <see cref="ChannelAccumulator"/>
    /// </summary>
    /// <param name="scanLine"><see cref="object"/> where <see cref="ChannelAccumulator"/> is stored</param>
    public void SetValue(object scanLine)
    {
        // Any argument that is not a ChannelAccumulator is ignored and leaves the state unchanged.
        if (scanLine is ChannelAccumulator)
        {
            currentScanLine.CopyFrom((ChannelAccumulator)scanLine);
        }
    }

    public override void FillRegion(Rectangle scanLine, int[] args, Point start, Point end)
    {
        var heightsPerBlock = this.reducingHeightPerBlock;

        // A call holding at least bufferHeight lines is averaged directly from args, without the
        // accumulator.
        if (scanLine.Height >= this.bufferHeight) // all scanlines in one call
        {
            SolidFillInOneCall(args);
        }
        else
        {
            // A band that starts at source row 0 begins a new image: sums are cleared and carry is
            // set to the end row of the first block.
            if (start.Y == 0)
            {
                this.Reset();
                currentScanLine.SetRowIndex(0);
                currentScanLine.SetCarry(heightsPerBlock[0]);
            }

            var scanIndex = 0;
            for (var y = start.Y; y < end.Y; y++)
            {
                // carry is the source row at which the current block ends; reaching it flushes the
                // accumulated block before this line is added.
                if (y >= currentScanLine.GetCarry())
                {
                    this.StoreData();
                    // Once every reduced row has been emitted, the remaining source lines are
                    // dropped.
                    if (this.reducedHeight <= currentScanLine.GetRowIndex())
                    {
                        return;
                    }
                    // carry moves forward by the height of the block now current; StoreData may
                    // have skipped zero-height rows, which add nothing.
                    currentScanLine.SetCarry(currentScanLine.GetCarry() + heightsPerBlock[currentScanLine.GetRowIndex()]);
                }

                this.StoreScanLine(args, scanIndex);
                // args holds consecutive lines of bufferScanWidth pixels.
                scanIndex += this.bufferScanWidth;
            }

            // The band ending at the last source row has no next line to trigger the flush, so the
            // final block is emitted here.
            if ((end.Y == this.bufferHeight) && (currentScanLine.GetRowIndex() < this.reducedHeight))
            {
                StoreData();
            }
        }

        this.GetSettings().CollectGarbage();
    }

    private void SolidFillInOneCall(int[] args)
    {
        var widthsForBlock = this.reducedScanWidthsForBlock;
        var heightsForBlock = this.reducingHeightPerBlock;
        var length = this.bufferScanWidth;
        var reducedLine = new int[this.reducedWidth];
        var rowStart = 0;

        for (var y = 0; y < this.reducedHeight; y++)
        {
            // Block height for this reduced row; rowStart indexes the first source line of the
            // block in args.
            var reduceHeight = heightsForBlock[y];
            var nextRowStart = rowStart;
            var x = 0;

            for (var i = 0; i < this.reducedWidth; i++)
            {
                var reduceWidth = widthsForBlock[i];
                var sumA = 0;
                var sumR = 0;
                var sumG = 0;
                var sumB = 0;
                // Each column restarts at the block's first line; after the column loops,
                // nextRowStart points just past the block, which becomes the next rowStart.
                nextRowStart = rowStart;
                for (var yy = 0; yy < reduceHeight; yy++)
                {
                    var scanIndex = nextRowStart + x;
                    for (var xx = 0; xx < reduceWidth; xx++)
                    {
                        var currColor = args[scanIndex];
                        // Shift then byte cast keeps one 8-bit channel: bits 24–31 alpha, 16–23
                        // red, 8–15 green, 0–7 blue.
                        sumA += (byte)(currColor >> 24);
                        sumR += (byte)(currColor >> 16);
                        sumG += (byte)(currColor >> 8);
                        sumB += (byte)currColor;
                        scanIndex++;
                    }

                    nextRowStart += length;
                }

                if ((reduceHeight > 0) && (reduceWidth > 0))
                {
                    var pixCount = reduceWidth * reduceHeight;
                    var newA = (byte)(sumA / pixCount);
                    var newR = (byte)(sumR / pixCount);
                    var newG = (byte)(sumG / pixCount);
                    var newB = (byte)(sumB / pixCount);
                    reducedLine[i] = newA << 24 | newR << 16 | newG << 8 | newB;
                }
                else if (reduceWidth <= 0 && i > 0)
                {
                    reducedLine[i] = reducedLine[i - 1];
                }

                x += reduceWidth;
            }

            hatchBuffer.FillRegion(new Rectangle(0, y, this.reducedWidth, 1), reducedLine, new Point(0, y), new Point(this.reducedWidth, y + 1));
            rowStart = nextRowStart;
        }
    }

    private void StoreScanLine(int[] args, int scanIndex)
    {
        // A band may end partway through a line; then only the available pixels are added and the
        // write position is kept for the rest of that line in the next call.
        var endIndex = scanIndex + this.bufferScanWidth;
        var nextIsFree = true;
        if (endIndex > args.Length)
        {
            endIndex = args.Length;
            nextIsFree = false;
        }

        var destIndex = currentScanLine.GetWriteIndex();
        var colorsA = currentScanLine.alphaSums;
        var colorsR = currentScanLine.redSums;
        var colorsG = currentScanLine.greenSums;
        var colorsB = currentScanLine.blueSums;
        for (var x = scanIndex; x < endIndex; x++)
        {
            var c = args[x];
            colorsA[destIndex] += (byte)(c >> 24);
            colorsR[destIndex] += (byte)(c >> 16);
            colorsG[destIndex] += (byte)(c >> 8);
            colorsB[destIndex] += (byte)c;
            // Wraps at the line width, so each source column always adds into the same slot.
            destIndex = (destIndex + 1) % this.bufferScanWidth;
        }

        currentScanLine.SetWriteIndex(nextIsFree ? 0 : destIndex);
    }

    private void StoreData()
    {
        int i, pixCount;
        int j;
        int[] scanWidths;
        int[] scanHeights;

        byte argbRed, argbGreen, argbBlue, argbAlpha;

        int subPixSumR, subPixSumG, subPixSumB, subPixSumA;

        int curRow, srcScanIndex, reduceHeight;

        int readedPixelsCount, storedPixelCount;
        var storedSumA = this.currentScanLine.alphaSums;
        var storedSumR = this.currentScanLine.redSums;
        var storedSumG = this.currentScanLine.greenSums;
        var storedSumB = this.currentScanLine.blueSums;
        var destScans = this.reducedRow;

        scanWidths = this.reducedScanWidthsForBlock;
        scanHeights = this.reducingHeightPerBlock;
        reduceHeight = 0;
        // Emits the current block, then also emits each following zero-height row with the same
        // unchanged values, and stops at the next row that has a real height.
        while (reduceHeight < 1)
        {
            // On the first pass this is the current row's height; the block is averaged only when
            // it spans at least one line.
            reduceHeight = scanHeights[currentScanLine.GetRowIndex()];
            if (reduceHeight > 0)
            {
                readedPixelsCount = 0;
                for (j = 0; j < this.reducedWidth; j++)
                {
                    storedPixelCount = scanWidths[j];
                    subPixSumR = 0;
                    subPixSumG = 0;
                    subPixSumB = 0;
                    subPixSumA = 0;
                    srcScanIndex = readedPixelsCount;
                    for (i = 1; i <= storedPixelCount; i++)
                    {
                        subPixSumA += storedSumA[srcScanIndex];
                        subPixSumR += storedSumR[srcScanIndex];
                        subPixSumG += storedSumG[srcScanIndex];
                        subPixSumB += storedSumB[srcScanIndex];
                        srcScanIndex++;
                    }

                    if (storedPixelCount > 0)
                    {
                        // Divisor is block width times block height, so the result is the mean
                        // over all source pixels of the block.
                        pixCount = storedPixelCount * reduceHeight;
                        argbAlpha = (byte)(subPixSumA / pixCount);
                        argbRed = (byte)(subPixSumR / pixCount);
                        argbGreen = (byte)(subPixSumG / pixCount);
                        argbBlue = (byte)(subPixSumB / pixCount);
                        destScans[j] = argbAlpha << 24 | argbRed << 16 | argbGreen << 8 | argbBlue;
                    }
                    else if (j > 0)
                    {
                        // Zero-width columns repeat their left neighbour; column 0 cannot be zero
                        // after CalculateReductionRate.
                        destScans[j] = destScans[j - 1];
                    }

                    readedPixelsCount += storedPixelCount;
                }
            }

            curRow = currentScanLine.GetRowIndex();
            this.hatchBuffer.FillRegion(new Rectangle(0, curRow, this.reducedWidth, 1), destScans, new Point(0, curRow), new Point(this.reducedWidth, curRow + 1));
            this.currentScanLine.SetRowIndex(curRow + 1);

            // After the last reduced row it returns without Reset, so the final sums stay in
            // place.
            if (scanHeights.Length <= currentScanLine.GetRowIndex())
            {
                return;
            }

            reduceHeight = scanHeights[currentScanLine.GetRowIndex()];
        }

        // Reached only when the next row has a real height, so its sums start from zero.
        this.Reset();
    }

    /// <summary>
    /// Method to calculate the widths and heights of the pixel blocks for every reduced pixel
    /// </summary>
    /// <param name="targetWidth"></param>
    /// <param name="targetHeight"></param>
    /// <param name="sourceWidth"></param>
    /// <param name="sourceHeight"></param>
    private void CalculateReductionRate(int targetWidth, int targetHeight, int sourceWidth, int sourceHeight)
    {
        int i, x;
        int[] widthsPerBlock;
        int[] heightPerBlock;
        int j, yy;
        int p;
        double widthReduceRate, reduceHeightRate;
        j = 0;
        x = 0;

        // This is source size divided by target size, the number of source pixels per reduced
        // pixel, which can be fractional.
        widthReduceRate = 1.0 / ((double)targetWidth / (double)sourceWidth);
        reduceHeightRate = 1.0 / ((double)targetHeight / (double)sourceHeight);

        widthsPerBlock = new int[targetWidth];

        for (i = 0; i < targetWidth; i++)
        {
            // Each block spans the whole source pixels between the truncated ends of this and the
            // previous boundary; with target 4 and source 8 the rate is 2 and the widths are
            // 2,2,2,2.
            widthsPerBlock[i] = (int)((i + 1) * widthReduceRate) - x;
            x = (int)((i + 1) * widthReduceRate);
        }

        // When enlarging, the first block can get 0 pixels: target 4 and source 2 give rate 0.5
        // and widths 0,1,0,1. The first block is then set to 1 and the last block of width 1 gives
        // its pixel back, which yields 1,1,0,0.
        if (widthsPerBlock[0] == 0)
        {
            widthsPerBlock[0] = 1;
            for (p = targetWidth - 1; p > 0; p--) // Taking the pixel back from the last block of width 1
            {
                if (widthsPerBlock[p] == 1)
                {
                    widthsPerBlock[p] = 0;
                    break;
                }
            }
        }


        heightPerBlock = new int[targetHeight];

        for (yy = 0; yy < targetHeight; yy++)
        {
            heightPerBlock[yy] = (int)((yy + 1) * reduceHeightRate) - j;
            j = (int)((yy + 1) * reduceHeightRate);
        }

        // Heights get the same correction, so row 0 always averages at least one line.
        if (heightPerBlock[0] == 0)
        {
            heightPerBlock[0] = 1;
            for (p = targetHeight - 1; p > 0; p--) // Taking the pixel back from the last block of height 1
            {
                if (heightPerBlock[p] == 1)
                {
                    heightPerBlock[p] = 0;
                    break;
                }
            }
        }

        reducedScanWidthsForBlock = widthsPerBlock;
        reducingHeightPerBlock = heightPerBlock;
    }

    /// <summary>
    /// Helper method to clear the channel sums and the reduced row
    /// </summary>
    private void Reset()
    {
        currentScanLine.ClearSums();

        for (int i = 0; i < reducedWidth; i++)
        {
            reducedRow[i] = 0;
        }
    }

    /// <summary>
    /// Accumulates per-column channel sums of the scanlines gathered for the current reduced row
    /// </summary>
    private sealed class ChannelAccumulator
    {
        /// <summary>
        /// Per-column channel sums over all lines of the current block, indexed by source column.
        /// </summary>
        public readonly int[] alphaSums;
        public readonly int[] redSums;
        public readonly int[] greenSums;
        public readonly int[] blueSums;

        private readonly int pixWidth;
        /// <summary>
        /// rowIndex is the reduced row being built, carry the source row where its block ends,
        /// writeIndex where the next partial line resumes.
        /// </summary>
        private int rowIndex;
        private int carry;
        private int writeIndex;

        public ChannelAccumulator(int pixWidth)
        {
            this.pixWidth = pixWidth;
            this.alphaSums = new int[pixWidth];
            this.redSums = new int[pixWidth];
            this.greenSums = new int[pixWidth];
            this.blueSums = new int[pixWidth];
        }

        public int GetRowIndex()
        {
            return this.rowIndex;
        }

        public void SetRowIndex(int value)
        {
            this.rowIndex = value;
        }

        public int GetCarry()
        {
            return this.carry;
        }

        public void SetCarry(int value)
        {
            this.carry = value;
        }

        public int GetWriteIndex()
        {
            return this.writeIndex;
        }

        public void SetWriteIndex(int value)
        {
            this.writeIndex = value;
        }

        public void ClearSums()
        {
            for (int i = 0; i < pixWidth; i++)
            {
                alphaSums[i] = 0;
                redSums[i] = 0;
                greenSums[i] = 0;
                blueSums[i] = 0;
            }
        }

        public void CopyFrom(ChannelAccumulator sourceBuf)
        {
            // Copies the counters and all four sum arrays, so the two accumulators must have the
            // same pixWidth.
            this.SetRowIndex(sourceBuf.GetRowIndex());
            this.SetCarry(sourceBuf.GetCarry());
            this.SetWriteIndex(sourceBuf.GetWriteIndex());
            Array.Copy(sourceBuf.alphaSums, alphaSums, pixWidth);
            Array.Copy(sourceBuf.redSums, redSums, pixWidth);
            Array.Copy(sourceBuf.greenSums, greenSums, pixWidth);
            Array.Copy(sourceBuf.blueSums, blueSums, pixWidth);
        }
    }
}
