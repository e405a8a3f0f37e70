using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// The rectangular filter.
/// </summary>
internal abstract class ConvolutionFilterBase : RegionCachingFilter, IKernelHolder<int[,]>
{
    /// <summary>
    /// The width1.
    /// </summary>
    private readonly int width1;

    /// <summary>
    /// The height1.
    /// </summary>
    private readonly int height1;

    /// <summary>
    /// The width2.
    /// </summary>
    private readonly int width2;

    /// <summary>
    /// The height2.
    /// </summary>
    private readonly int height2;

    /// <summary>
    /// Gets the kernel.
    /// </summary>
    public abstract int[,] Kernel
    {
        get;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConvolutionFilterBase"/> class. 
    /// </summary>
    /// <param name="newWidth1">
    /// The new width 1.
    /// </param>
    /// <param name="newHeight1">
    /// The new height 1.
    /// </param>
    /// <param name="newWidth2">
    /// The new width 2.
    /// </param>
    /// <param name="newHeight2">
    /// The new height 2.
    /// </param>
    public ConvolutionFilterBase(int newWidth1, int newHeight1, int newWidth2, int newHeight2)
        : base(new SelneNo.ImageFilters.FilterOptions.BigRectangularFilterOptions())
    {
        this.width1 = newWidth1;
        this.height1 = newHeight1;
        this.width2 = newWidth2;
        this.height2 = newHeight2;
    }

    /// <summary>
    /// Process pixels.
    /// </summary>
    /// <param name="pixels">
    /// The pixels.
    /// </param>
    /// <param name="newPixels">
    /// The new pixels.
    /// </param>
    protected override void ProcessRows(IList<int> pixels, IList<int> newPixels)
    {
        // Pixels are indexed row-major from the bounds' origin, so index = x + y * Width; the
        // helpers below assume the pixel list covers exactly this rectangle.
        var srcRect = this.GetBounds();

        ScanlineFilter rowSums;
        QuadDifferenceCalculator columnSums;
        // The initial window sums must exist before the smoothing pass, which starts each row from
        // pixelSum and slides it using the row and column sums.
        var seekingAreaFirst = this.PartialAddition(pixels, srcRect, out rowSums, out columnSums);
        var pixelSum = this.FullAddition(pixels, srcRect, seekingAreaFirst);
        this.FindSmoothedPixels(newPixels, pixels, srcRect, rowSums, columnSums, pixelSum);
    }

    /// <summary>
    /// The partial addition.
    /// </summary>
    /// <param name="pixels">
    /// The pixels.
    /// </param>
    /// <param name="drcRect">
    /// The source rectangle.
    /// </param>
    /// <param name="sumPixels">
    /// The row sums.
    /// </param>
    /// <param name="xSumPixels">
    /// The column sums.
    /// </param>
    /// <returns>
    /// The size.
    /// </returns>
    private Size PartialAddition(IList<int> pixels, Rectangle drcRect, out ScanlineFilter sumPixels, out QuadDifferenceCalculator xSumPixels)
    {
        int k;
        int argb;

        // Four ints per column or row, one for each of A, R, G and B; a 10-pixel-wide rectangle
        // gives 40 entries.
        var yNeedSum = new int[drcRect.Width << 2];
        var xNeedSum = new int[drcRect.Height << 2];

        // The window is clamped to the rectangle, so a kernel of 7 on a 5-row image sums only 5
        // rows; the variable named width actually holds a row count.
        var width = this.height1 < drcRect.Height ? this.height1 : drcRect.Height;

        var height = this.width1 < drcRect.Width ? this.width1 : drcRect.Width;
        var rectangleWidth = drcRect.Width;

        int isc;
        int wsc;
        int areaOffset;

        // partial summation
        for (wsc = 0; wsc < width; wsc++)
        {
            areaOffset = wsc * rectangleWidth;
            for (isc = 0; isc < rectangleWidth; isc++)
            {
                argb = pixels[isc + areaOffset];
                k = isc << 2;
                // The byte casts keep only the low 8 bits of each shift, so each channel adds
                // 0..255 regardless of the sign of the packed value.
                yNeedSum[k++] += (byte)(argb >> 24);
                yNeedSum[k++] += (byte)(argb >> 16);
                yNeedSum[k++] += (byte)(argb >> 8);
                yNeedSum[k] += (byte)argb;

                // Column sums for the first rows are gathered in the same pass, limited to the
                // first height columns of the window.
                if (isc < height)
                {
                    k = wsc << 2;
                    xNeedSum[k++] += (byte)(argb >> 24);
                    xNeedSum[k++] += (byte)(argb >> 16);
                    xNeedSum[k++] += (byte)(argb >> 8);
                    xNeedSum[k] += (byte)argb;
                }
            }
        }

        var areaHeight = drcRect.Height;
        // Rows past the initial window still need their left-edge column sums so the vertical
        // slide can add and drop whole rows later.
        for (wsc = width; wsc < areaHeight; wsc++)
        {
            areaOffset = wsc * rectangleWidth;
            for (isc = 0; isc < height; isc++)
            {
                argb = pixels[isc + areaOffset];
                k = wsc << 2;
                xNeedSum[k++] += (byte)(argb >> 24);
                xNeedSum[k++] += (byte)(argb >> 16);
                xNeedSum[k++] += (byte)(argb >> 8);
                xNeedSum[k] += (byte)argb;
            }
        }

        sumPixels = new ScanlineFilter(yNeedSum, drcRect, pixels, this.height1);
        xSumPixels = new QuadDifferenceCalculator(xNeedSum);

        // Size takes width first, so this is (columns, rows) of the clamped window even though the
        // local names are swapped.
        var size = new Size(height, width);
        return size;
    }

    /// <summary>
    /// The full addition.
    /// </summary>
    /// <param name="pixels">
    /// The pixels.
    /// </param>
    /// <param name="srcRect">
    /// The source rectangle.
    /// </param>
    /// <param name="newArea">
    /// The new area.
    /// </param>
    /// <returns>
    /// The array of int.
    /// </returns>
    private int[] FullAddition(IList<int> pixels, Rectangle srcRect, Size newArea) 
    {
        int k;
        // Channel order is A, R, G, B, matching the layout of the partial sums.
        int[] pixelSum = new int[4];
        int isk;
        int jsk;
        int n;
        var rectangleWidth = srcRect.Width;

        for (jsk = 0; jsk < newArea.Height; jsk++)
        {
            var areaOffset = jsk * rectangleWidth;
            for (isk = 0; isk < newArea.Width; isk++)
            {
                n = pixels[isk + areaOffset];
                k = 0;
                pixelSum[k++] += (byte)(n >> 24);
                pixelSum[k++] += (byte)(n >> 16);
                pixelSum[k++] += (byte)(n >> 8);
                pixelSum[k] += (byte)n;
            }
        }
        return pixelSum;
    }

    /// <summary>
    /// The find smoothed pixels.
    /// </summary>
    /// <param name="newPixels">
    /// The new pixels.
    /// </param>
    /// <param name="pixels">
    /// The pixels.
    /// </param>
    /// <param name="srcRect">
    /// The source rectangle.
    /// </param>
    /// <param name="sumPixels">
    /// The row sums.
    /// </param>
    /// <param name="xSumPixels">
    /// The column sums.
    /// </param>
    /// <param name="pixelSum">
    /// The pixel sum.
    /// </param>
    private void FindSmoothedPixels(
        IList<int> newPixels, 
        IList<int> pixels, 
        Rectangle srcRect, 
        ScanlineFilter sumPixels,
        QuadDifferenceCalculator xSumPixels,
        int[] pixelSum)
    {
        int[] sum = new int[4];
        int isk;
        int jsk;
        var areaHeight = srcRect.Height;
        var areaWidth = srcRect.Width;
        for (jsk = 0; jsk < areaHeight; jsk++)
        {
            // The vertical slide runs only while the incoming row stays inside the rectangle; near
            // the bottom edge the window stops moving and the last full sum is reused.
            if (jsk > 0 && jsk + this.height1 < areaHeight - 1)
            {
                xSumPixels.AccumulateDifference(jsk - 1, jsk - 1 + this.height1, pixelSum);
            }

            var areaOffset = jsk * areaWidth;
            // Each row restarts from the row-level sum so the horizontal slide never carries over
            // from the previous row.
            Array.Copy(pixelSum, 0, sum, 0, pixelSum.Length);
            for (isk = 0; isk < areaWidth; isk++)
            {
                // The same edge rule as above applies horizontally: near the right edge the window
                // stays put.
                if (isk > 0 && isk + this.width1 < areaWidth - 1)
                {
                    sumPixels.AccumulateDelta(isk - 1, isk - 1 + this.width1, sum);
                }

                if (this.height2 > 0)
                {
                    // Scales the sum by width2 then divides by 2^height2, e.g. sum 900, width2 7,
                    // height2 6 gives 6300 >> 6 = 98; a channel over 255 would spill into the next
                    // channel's bits.
                    var a = (sum[0] * this.width2) >> this.height2;
                    var r = (sum[1] * this.width2) >> this.height2;
                    var g = (sum[2] * this.width2) >> this.height2;
                    var b = (sum[3] * this.width2) >> this.height2;
                    newPixels[isk + areaOffset] = (a << 24) | (r << 16) | (g << 8) | b;
                }
                else
                {
                    // A non-positive shift disables smoothing and copies the source pixel
                    // unchanged.
                    newPixels[isk + areaOffset] = pixels[isk + (jsk * areaWidth)];
                }
            }

            // The scanline helper advances to the next row after each row, so rows must be
            // processed in ascending order.
            sumPixels.ProcessNextRow();
        }
    }
}
