/*
 * Smooths pixels with a bilateral filter: each output channel is a weighted average of its
 * neighbours. A neighbour's weight is a spatial term from a precomputed kernel times a similarity
 * term from a precomputed table of value pairs. The constructor builds both tables once from the
 * options, and CombineRows only looks them up. Each 64-bit pixel holds three 16-bit channels at
 * bits 32, 16 and 0, which are filtered separately, while bits 48 to 63 pass through.
 */
using System;

internal sealed class BilateralFilter2 : CachedRowFilter
{
    /// <summary>
    /// Spatial weights, indexed by offset plus radius in each direction.
    /// </summary>
    private readonly double[,] spatialKernel;

    /// <summary>
    /// Similarity weight for every pair of 16-bit channel values, looked up as [neighbor, center]
    /// and shared by all three channels.
    /// </summary>
    private readonly double[,] colorWeights;

    private readonly int kernelSize;

    public BilateralFilter2(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
    {
        SelneNo.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions bilateralOptions =
            this.GetOptions() as SelneNo.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions;
        if (bilateralOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(1522772294));
        }
        this.kernelSize = bilateralOptions.Size;
        this.spatialKernel = this.BuildSpatialKernel(this.kernelSize, bilateralOptions.SpatialFactor, bilateralOptions.SpatialPower);
        this.colorWeights = this.BuildColorWeights(bilateralOptions.ColorFactor, bilateralOptions.ColorPower);
    }

    /// <summary>
    /// For each of the three channels, sums weight and weight times value over the kernelSize
    /// window around each pixel, then divides. Example: a neighbour with spatial weight 0.61 and
    /// colour weight 0.5 adds 0.305 to the weight sum and 0.305 times its channel value to the
    /// value sum. The long cast truncates toward zero, so an average of 1234.9 becomes 1234.
    /// </summary>
    protected override void CombineRows(System.Collections.Generic.IList<long> source, System.Collections.Generic.IList<long> destination)
    {
        int radius = this.kernelSize / 2;
        int offsetY = 0, offsetX = 0, row, column, width;
        SelneNo.Rectangle bounds = this.GetBounds();
        // rowCount is how many full rows the source list holds; neighbours at or past that row are
        // skipped even inside the bounds.
        int rowCount = source.Count / bounds.Width, height = bounds.Height;
        width = bounds.Width;
        long pixel;
        double[,] colorTable = this.colorWeights;
        double[,] kernel = this.spatialKernel;
        for (row = 0; row < height; row++)
        {
            for (column = 0; column < width; column++)
            {
                int index = row * width + column;
                double weightSumHigh = 0.0, weightSumMiddle = 0.0, weightSumLow = 0.0, valueSumHigh = 0.0, valueSumMiddle = 0.0, valueSumLow = 0.0;
                pixel = source[index];
                ushort centerHigh = (ushort)(pixel >> 32), centerMiddle = (ushort)(pixel >> 16), centerLow = (ushort)pixel, neighborHigh, neighborMiddle, neighborLow;
                int rowOffset;
                for (offsetY = -radius; offsetY <= radius; offsetY++)
                {
                    rowOffset = offsetY * width;
                    for (offsetX = -radius; offsetX <= radius; offsetX++)
                    {
                        int neighborIndex = index + offsetX + rowOffset;
                        // Neighbours outside the cached rows or past the left or right edge are
                        // skipped rather than clamped, so edge pixels average over fewer samples.
                        if (neighborIndex >= 0 && column + offsetX >= 0 && column + offsetX < width && row + offsetY < rowCount)
                        {
                            long neighbor = source[neighborIndex];
                            neighborHigh = (ushort)(neighbor >> 32);
                            neighborMiddle = (ushort)(neighbor >> 16);
                            neighborLow = (ushort)neighbor;
                            double spatialWeight = kernel[offsetX + radius, offsetY + radius];
                            double weightHigh = spatialWeight * colorTable[neighborHigh, centerHigh];
                            double weightMiddle = spatialWeight * colorTable[neighborMiddle, centerMiddle];
                            double weightLow = spatialWeight * colorTable[neighborLow, centerLow];
                            weightSumHigh += weightHigh;
                            weightSumMiddle += weightMiddle;
                            weightSumLow += weightLow;
                            valueSumHigh += weightHigh * neighborHigh;
                            valueSumMiddle += weightMiddle * neighborMiddle;
                            valueSumLow += weightLow * neighborLow;
                        }
                    }
                }
                // The top 16 bits come from the center pixel, and each channel average is shifted
                // back into its 16-bit slot.
                destination[index] = (pixel >> 48 << 48) |
                         ((long)(valueSumHigh / weightSumHigh) << 32) |
                         ((long)(valueSumMiddle / weightSumMiddle) << 16) |
                         ((long)(valueSumLow / weightSumLow));
            }
        }
    }

    /// <summary>
    /// Entry [a, b] is exp(-0.5 * (|a - b| / factor)^power), so the table is symmetric and, for a
    /// positive power, 1 on the diagonal. Example: factor 10 and power 2 give exp(-0.5) ≈ 0.61 for
    /// a difference of 10 and exp(-2) ≈ 0.14 for 20.
    /// </summary>
    private double[,] BuildColorWeights(double factor, double power)
    {
        double[,] weights = new double[ushort.MaxValue, ushort.MaxValue];
        for (int first = 0; first < ushort.MaxValue; first++)
        {
            for (int second = 0; second < ushort.MaxValue; second++)
            {
                weights[first, second] = Math.Exp(-0.5 * Math.Pow(Math.Abs(first - second) / factor, power));
            }
        }
        return weights;
    }

    /// <summary>
    /// The weight at [row, column] is exp(-0.5 * sqrt(d² / factor)^power), where d² is the squared
    /// distance from cell (size &gt;&gt; 1, size &gt;&gt; 1). Example: size 5 puts the center at 2,
    /// so cell [3, 3] has d² = 2; with factor 2 and power 2 its weight is exp(-0.5) ≈ 0.61.
    /// </summary>
    private double[,] BuildSpatialKernel(int size, double factor, double power)
    {
        int row, column;
        int center = size >> 1;
        // The table is one larger than size in each direction, so indices offset + radius up to 2
        // * radius fit for odd and even sizes.
        double[,] kernel = new double[size + 1, size + 1];
        for (row = 0; row < size + 1; row++)
        {
            int rowDistance = (row - center) * (row - center);
            for (column = 0; column < size + 1; column++)
            {
                int columnDistance = (column - center) * (column - center);
                kernel[row, column] = Math.Exp(-0.5 * Math.Pow(Math.Sqrt((rowDistance + columnDistance) / factor), power));
            }
        }
        return kernel;
    }
}
