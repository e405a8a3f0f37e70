/// <summary>
/// Smooths 16-bit-per-channel pixels packed into longs while keeping edges. Each output channel is
/// a weighted mean of the neighbours within size/2, and a neighbour's weight is a spatial weight
/// for its offset multiplied by a colour weight for the gap between its channel value and the
/// centre's. The constructor builds both weight tables once from the options, and CopyRowSegment
/// only looks values up in them. Red, green and blue are weighted separately, and the top 16 bits
/// pass through unchanged.
/// </summary>
internal sealed class BilateralSmoothingFilter : PixelBufferReader
{
    private readonly double[,] spatialKernel;

    private readonly double[,] colorKernel;

    private readonly int size;

    public BilateralSmoothingFilter(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options)
        : base(options)
    {
        // Only BilateralSmoothingFilterOptions are accepted; any other options type throws
        // ArgumentException.
        SelneNo.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions filterOptions = GetOptions() as SelneNo.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions;
        if (filterOptions == null)
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312929694));
        }
        size = filterOptions.Size;
        spatialKernel = BuildSpatialKernel(size, filterOptions.SpatialFactor, filterOptions.SpatialPower);
        colorKernel = BuildColorKernel(filterOptions.ColorFactor, filterOptions.ColorPower);
    }

    protected override void CopyRowSegment(System.Collections.Generic.IList<long> source, System.Collections.Generic.IList<long> target)
    {
        // Walks bounds.Height by bounds.Width pixels of source in row-major order and writes each
        // result at the same index in target.
        SelneNo.Rectangle bounds = GetBounds();
        int radius = size / 2;
        // Number of rows that actually exist in source, used to stop the window at the bottom
        // edge.
        int rows = source.Count / bounds.Width;
        int height = bounds.Height;
        int width = bounds.Width;
        double[,] colorWeights = colorKernel;
        double[,] spatialWeights = spatialKernel;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int index = y * width + x;
                double weightRed = 0.0;
                double weightGreen = 0.0;
                double weightBlue = 0.0;
                double sumRed = 0.0;
                double sumGreen = 0.0;
                double sumBlue = 0.0;
                long pixel = source[index];
                // Channels sit at bits 32, 16 and 0; for example, 0x0001000200030004 gives red 2,
                // green 3 and blue 4.
                ushort red = (ushort)(pixel >> 32);
                ushort green = (ushort)(pixel >> 16);
                ushort blue = (ushort)pixel;
                for (int dy = -radius; dy <= radius; dy++)
                {
                    int rowOffset = dy * width;
                    for (int dx = -radius; dx <= radius; dx++)
                    {
                        int neighbour = index + dx + rowOffset;
                        // neighbour >= 0 drops rows above the top, the x tests stop the window
                        // wrapping into the row before or after, and the rows test drops rows past
                        // the end of source.
                        if (neighbour >= 0 && x + dx >= 0 && x + dx < width && y + dy < rows)
                        {
                            long neighbourPixel = source[neighbour];
                            ushort neighbourRed = (ushort)(neighbourPixel >> 32);
                            ushort neighbourGreen = (ushort)(neighbourPixel >> 16);
                            ushort neighbourBlue = (ushort)neighbourPixel;
                            double spatial = spatialWeights[dx + radius, dy + radius];
                            double factorRed = spatial * colorWeights[neighbourRed, red];
                            double factorGreen = spatial * colorWeights[neighbourGreen, green];
                            double factorBlue = spatial * colorWeights[neighbourBlue, blue];
                            weightRed += factorRed;
                            weightGreen += factorGreen;
                            weightBlue += factorBlue;
                            sumRed += factorRed * neighbourRed;
                            sumGreen += factorGreen * neighbourGreen;
                            sumBlue += factorBlue * neighbourBlue;
                        }
                    }
                }
                // Keeps the top 16 bits of the centre pixel and packs the three normalised sums
                // below them, truncated toward zero.
                target[index] = pixel >> 48 << 48 | (long)(sumRed / weightRed) << 32 | (long)(sumGreen / weightGreen) << 16 | (long)(sumBlue / weightBlue);
            }
        }
    }

    /// <summary>
    /// Entry [i, j] is exp(-0.5 * (|i - j| / factor)^power), so equal values get weight 1; for
    /// example, factor 10, power 2 and a difference of 10 give exp(-0.5), about 0.61.
    /// </summary>
    private double[,] BuildColorKernel(double factor, double power)
    {
        double[,] array = new double[65535, 65535];
        for (int i = 0; i < 65535; i++)
        {
            for (int j = 0; j < 65535; j++)
            {
                array[i, j] = System.Math.Exp(-0.5 * System.Math.Pow(System.Math.Abs(i - j) / factor, power));
            }
        }
        return array;
    }

    /// <summary>
    /// Entry [i, j] is exp(-0.5 * sqrt(d / factor)^power), where d is the squared distance from the
    /// centre at kernelSize &gt;&gt; 1; for example, kernelSize 4 puts the centre at [2, 2], corner
    /// [0, 0] has d = 8, and factor 8 with power 2 gives exp(-0.5).
    /// </summary>
    private double[,] BuildSpatialKernel(int kernelSize, double factor, double power)
    {
        int half = kernelSize >> 1;
        double[,] array = new double[kernelSize + 1, kernelSize + 1];
        for (int i = 0; i < kernelSize + 1; i++)
        {
            int distanceI = (i - half) * (i - half);
            for (int j = 0; j < kernelSize + 1; j++)
            {
                int distanceJ = (j - half) * (j - half);
                array[i, j] = System.Math.Exp(-0.5 * System.Math.Pow(System.Math.Sqrt((distanceI + distanceJ) / factor), power));
            }
        }
        return array;
    }
}
