/*
 * Smooths a buffer of packed pixels while keeping edges. Each output pixel is a weighted average
 * of its neighbors in a square window. A neighbor's weight is a distance falloff multiplied by a
 * per-channel similarity falloff. The constructor builds both weight tables once from the options.
 * MergePixels then loads the buffers, dimensions and tables into a BilateralRowWorker and runs its
 * ProcessRow for every row in parallel. Each pixel holds alpha in its top byte and red, green and
 * blue in the three bytes below.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Bilateral smoothing filter.
/// </summary>
internal sealed class BilateralFilter : PixelBufferSource
{
    /// <summary>
    /// Indexed as [dx + Radius, dy + Radius]. The table is (filterSize + 1) square, so it covers
    /// every offset from -filterSize/2 to +filterSize/2 that ProcessRow visits.
    /// </summary>
    private readonly double[,] spatialKernel;
    /// <summary>
    /// Holds a weight for each pair of 8-bit channel values, indexed [neighbor, center]. The weight
    /// depends only on the difference between the two values.
    /// </summary>
    private readonly double[,] colorWeights;
    private readonly int filterSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="BilateralFilter"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    public BilateralFilter(FilterOptionsBase options) 
        : base(options)
    {
        BilateralSmoothingFilterOptions filterOptions = GetOptions() as BilateralSmoothingFilterOptions;            
        if (filterOptions == null)
            throw new ArgumentException("Options is not BilateralSmoothingFilterOptions instance.");
        filterSize = filterOptions.Size;            
        spatialKernel = BuildSpatialKernel(filterSize, filterOptions.SpatialFactor, filterOptions.SpatialPower);
        colorWeights = BuildColorKernel(filterOptions.ColorFactor, filterOptions.ColorPower);

    }


    protected override void MergePixels(IList<int> sourceBytes, IList<int> destBytes)
    {
        var worker = new BilateralRowWorker()
{
Source=sourceBytes,
Destination=destBytes
};
        Rectangle bounds = GetBounds();
        worker.Radius = filterSize / 2;
        // RowCount comes from the buffer length, not from the bounds: 10000 ints at width 100 give
        // 100 rows. ProcessRow uses it to drop neighbors past the last row.
        worker.RowCount = worker.Source.Count / bounds.Width;
        var rows = bounds.Height;
        worker.Width = bounds.Width;
        worker.ColorKernel = colorWeights;
        worker.SpatialKernel = spatialKernel;
        // Each iteration reads only Source and writes only its own row's Destination entries.
        // Every average is therefore built from unfiltered values.
        Parallel.For(0, rows, worker.ProcessRow);
    }

    private double[,] BuildColorKernel(double colorFactor, double colorPower)
    {
        var kernel = new double[256,256];
        for (var i = 0; i < 256; i++)
        {
            for (var j = 0; j < 256; j++)
            {
                // Example with colorFactor 10 and colorPower 2: values 100 and 110 differ by 10,
                // giving exp(-0.5) ≈ 0.61. Equal values give exp(0) = 1.
                kernel[i,j] = Math.Exp(-0.5*Math.Pow(Math.Abs(i - j)/colorFactor, colorPower));
            }
        }
        return kernel;
    }

    private double[,] BuildSpatialKernel(int filterSize, double spatialFactor, double spatialPower)
    {
        // fs is the table's center index. Example with filterSize 5, spatialFactor 2 and
        // spatialPower 2: the table is 6 by 6 and [2,2] gets 1. For [3,3], i2 + j2 = 2 and sqrt(2
        // / 2) = 1, so the entry is exp(-0.5) ≈ 0.61.
        int fs = (filterSize >> 1);
        int r = filterSize + 1;
        var kernel = new double[r, r];
        for (var i = 0; i < r; i++)
        {
            var i2 = (i - fs)*(i - fs);
            for (var j = 0; j < r; j++)
            {
                var j2 = (j - fs)*(j - fs);
                kernel[i, j] = Math.Exp(-0.5*Math.Pow(Math.Sqrt((i2 + j2)/spatialFactor), spatialPower));
            }                
        }
        return kernel;
    }

    private sealed class BilateralRowWorker
    {
        public int Width;
        public IList<int> Source;
        public int Radius;
        public int RowCount;
        public double[,] SpatialKernel;
        public double[,] ColorKernel;
        public IList<int> Destination;

        internal void ProcessRow(int row)
        {
            for (int x = 0; x < Width; x++)
            {
                int index = row * Width + x;
                double weightSumRed = 0;
                double weightSumGreen = 0;
                double weightSumBlue = 0;
                double sumRed = 0;
                double sumGreen = 0;
                double sumBlue = 0;
                int pixel = Source[index];
                byte centerRed = (byte)(pixel >> 16);
                byte centerGreen = (byte)(pixel >> 8);
                byte centerBlue = (byte)pixel;
                for (int dy = -Radius; dy <= Radius; dy++)
                {
                    int rowOffset = dy * Width;
                    for (int dx = -Radius; dx <= Radius; dx++)
                    {
                        int neighbor = index + dx + rowOffset;
                        // Checking x + dx against the row width stops windows at the left or right
                        // edge from wrapping into the adjacent row. neighbor >= 0 drops rows above
                        // the first, and row + dy < RowCount drops rows past the last. Border
                        // pixels are skipped rather than padded, so border windows average fewer
                        // pixels.
                        if (neighbor >= 0 && x + dx >= 0 && x + dx < Width && row + dy < RowCount)
                        {
                            int value = Source[neighbor];
                            byte red = (byte)(value >> 16);
                            byte green = (byte)(value >> 8);
                            byte blue = (byte)value;
                            // The spatial weight is shared by all three channels. Each channel has
                            // its own similarity weight and weight sum, so red, green and blue are
                            // averaged independently.
                            double weight = SpatialKernel[dx + Radius, dy + Radius];
                            double weightRed = weight * ColorKernel[red, centerRed];
                            double weightGreen = weight * ColorKernel[green, centerGreen];
                            double weightBlue = weight * ColorKernel[blue, centerBlue];
                            weightSumRed += weightRed;
                            weightSumGreen += weightGreen;
                            weightSumBlue += weightBlue;
                            sumRed += weightRed * red;
                            sumGreen += weightGreen * green;
                            sumBlue += weightBlue * blue;
                        }
                    }
                }
                // Shifting right by 24 and back keeps the alpha byte and clears the other bits.
                // Each channel is a weighted mean of values in 0..255, so the byte cast only drops
                // the fraction. With positive powers the center pixel contributes weight 1, so no
                // weight sum is zero.
                Destination[index] = pixel >> 24 << 24 | (byte)(sumRed / weightSumRed) << 16 | (byte)(sumGreen / weightSumGreen) << 8 | (byte)(sumBlue / weightSumBlue);
            }
        }
    }
}
