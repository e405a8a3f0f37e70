/*
 * Applies a box-shaped convolution over the filter bounds, keeping running sums so that each
 * output pixel does not re-add every kernel cell. MergePixels runs three steps in order:
 * BuildInitialSums collects per-column and per-row channel sums for the first window, SumWindow
 * totals the top-left window, and ApplySums walks the image row by row, sliding the window through
 * the helper objects and scaling each total by multiplier and shift. Pixels are packed ARGB ints,
 * and each channel is summed in its own slot, 0 to 3 in A, R, G, B order. Every cell of the window
 * counts equally here.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal abstract class ConvolutionFilter2 : PixelBufferSource, IKernelHolder<int[,]>
{
    private readonly int kernelWidth;
    private readonly int kernelHeight;
    /// <summary>
    /// multiplier and shift together form a fixed-point scale: each channel sum becomes sum *
    /// multiplier &gt;&gt; shift. For example, 7 &gt;&gt; 6 is about 1/9, which fits a 3x3 window.
    /// </summary>
    private readonly int multiplier;
    private readonly int shift;

    public abstract int[,] Kernel { get; }

    public ConvolutionFilter2(int kernelWidth, int kernelHeight, int multiplier, int shift)
        : base(new BigRectangularFilterOptions())
    {
        this.kernelWidth = kernelWidth;
        this.kernelHeight = kernelHeight;
        this.multiplier = multiplier;
        this.shift = shift;
    }

    protected override void MergePixels(IList<int> src, IList<int> dst)
    {
        Rectangle bounds = this.GetBounds();
        RowProcessor rowProcessor;
        DeltaAccumulator rowAccumulator;
        // The order matters: the helpers and the starting window total must exist before ApplySums
        // slides them.
        Size windowSize = this.BuildInitialSums(src, bounds, out rowProcessor, out rowAccumulator);
        int[] windowSums = this.SumWindow(src, bounds, windowSize);
        this.ApplySums(dst, src, bounds, rowProcessor, rowAccumulator, windowSums);
    }

    private Size BuildInitialSums(IList<int> src, Rectangle bounds, out RowProcessor rowProcessor, out DeltaAccumulator rowAccumulator)
    {
        // There are four ints per column and per row, one per channel, and index x << 2 selects
        // column x's A slot. For example, column 5 uses slots 20 to 23.
        int[] columnSums = new int[bounds.Width << 2];
        int[] rowSums = new int[bounds.Height << 2];
        // The window is clipped to the bounds, so a 7-wide kernel on a 4-pixel-wide image sums
        // only 4 columns.
        int windowHeight = this.kernelHeight < bounds.Height ? this.kernelHeight : bounds.Height;
        int windowWidth = this.kernelWidth < bounds.Width ? this.kernelWidth : bounds.Width;
        int width = bounds.Width;

        // The first pass covers the first windowHeight rows. Each column gets its vertical sum,
        // and each of these rows gets its sum over the first windowWidth columns.
        for (int y = 0; y < windowHeight; y++)
        {
            int rowOffset = y * width;
            for (int x = 0; x < width; x++)
            {
                int pixel = src[x + rowOffset];
                int index = x << 2;
                columnSums[index++] += (byte)(pixel >> 24);
                columnSums[index++] += (byte)(pixel >> 16);
                columnSums[index++] += (byte)(pixel >> 8);
                columnSums[index] += (byte)pixel;
                if (x < windowWidth)
                {
                    index = y << 2;
                    rowSums[index++] += (byte)(pixel >> 24);
                    rowSums[index++] += (byte)(pixel >> 16);
                    rowSums[index++] += (byte)(pixel >> 8);
                    rowSums[index] += (byte)pixel;
                }
            }
        }

        int height = bounds.Height;
        // Rows below the first window only need their row sums, still taken over the first
        // windowWidth columns.
        for (int y = windowHeight; y < height; y++)
        {
            int rowOffset = y * width;
            for (int x = 0; x < windowWidth; x++)
            {
                int pixel = src[x + rowOffset];
                int index = y << 2;
                rowSums[index++] += (byte)(pixel >> 24);
                rowSums[index++] += (byte)(pixel >> 16);
                rowSums[index++] += (byte)(pixel >> 8);
                rowSums[index] += (byte)pixel;
            }
        }

        rowProcessor = new RowProcessor(columnSums, bounds, src, this.kernelHeight);
        rowAccumulator = new DeltaAccumulator(rowSums);
        return new Size(windowWidth, windowHeight);
    }

    private int[] SumWindow(IList<int> src, Rectangle bounds, Size windowSize)
    {
        // The starting total covers only the top-left block of the clipped window size, per
        // channel.
        int[] sums = new int[4];
        int width = bounds.Width;
        for (int y = 0; y < windowSize.Height; y++)
        {
            int rowOffset = y * width;
            for (int x = 0; x < windowSize.Width; x++)
            {
                int pixel = src[x + rowOffset];
                int index = 0;
                sums[index++] += (byte)(pixel >> 24);
                sums[index++] += (byte)(pixel >> 16);
                sums[index++] += (byte)(pixel >> 8);
                sums[index] += (byte)pixel;
            }
        }

        return sums;
    }

    private void ApplySums(IList<int> dst, IList<int> src, Rectangle bounds, RowProcessor rowProcessor, DeltaAccumulator rowAccumulator, int[] windowSums)
    {
        int[] sums = new int[4];
        int height = bounds.Height;
        int width = bounds.Width;
        for (int y = 0; y < height; y++)
        {
            // The vertical slide runs only for rows 1 through height - kernelHeight - 2. For
            // example, height 10 with kernel height 3 slides for rows 1 to 5, and later rows keep
            // the last window totals, so the window stops at the bottom edge.
            if (y > 0 && y + this.kernelHeight < height - 1)
            {
                rowAccumulator.AccumulateDeltas(y - 1, y - 1 + this.kernelHeight, windowSums);
            }

            int rowOffset = y * width;
            // Each row starts from the window total at its left edge. The copy is then slid
            // horizontally, which leaves windowSums for the next row untouched.
            Array.Copy(windowSums, 0, sums, 0, windowSums.Length);
            for (int x = 0; x < width; x++)
            {
                // The same rule applies horizontally: width 10 with kernel width 3 slides only for
                // x = 1 to 5.
                if (x > 0 && x + this.kernelWidth < width - 1)
                {
                    rowProcessor.AccumulateDifference(x - 1, x - 1 + this.kernelWidth, sums);
                }

                // When shift is 0, the source pixel is copied unchanged. Otherwise each channel is
                // scaled; for example, nine cells at 255 give 2295, and 2295 * 7 >> 6 = 251.
                if (this.shift > 0)
                {
                    int a = sums[0] * this.multiplier >> this.shift;
                    int r = sums[1] * this.multiplier >> this.shift;
                    int g = sums[2] * this.multiplier >> this.shift;
                    int b = sums[3] * this.multiplier >> this.shift;
                    dst[x + rowOffset] = a << 24 | r << 16 | g << 8 | b;
                }
                else
                {
                    dst[x + rowOffset] = src[x + y * width];
                }
            }

            // The row processor, which holds the column sums and the source, is advanced once for
            // each finished row.
            rowProcessor.ProcessCurrentRow();
        }
    }
}
