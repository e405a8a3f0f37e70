/*
 * Smooths packed 32-bit pixels while keeping edges. Each output channel is a weighted mean of the
 * neighbours in a square window. A neighbour's weight is a spatial factor, set by its offset,
 * times a range factor, set by how far its channel value is from the centre pixel's. The
 * constructor precomputes both factors as lookup tables from header values, and Apply packs them
 * with the buffers into a FilterJob whose FilterRows runs once per row in parallel. During
 * filtering the tables are only read and each row writes only its own output indices, so rows need
 * no locking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class BilateralFilter : ImageFilterBase
{
    private readonly double[,] spatialKernel;

    private readonly double[,] rangeTable;

    private readonly int kernelSize;

    public BilateralFilter(ColorSpaceOptions options) : base(options)
    {
        // The value from nxh() must implement IImageHeader; anything else fails here, before any
        // table is built.
        IImageHeader header = nxh() as IImageHeader;
        if (header == null)
        {
            throw new ArgumentException(StringTable.d(2013417040));
        }
        // kernelSize fixes the window: Radius is kernelSize / 2, so a size of 5 gives offsets -2
        // to 2 in each direction.
        kernelSize = header.d();
        spatialKernel = CreateSpatialKernel(kernelSize, header.lgf(), header.v());
        rangeTable = CreateRangeTable(header.c(), header.t());
    }

    protected override void Apply(IList<int> source, IList<int> output)
    {
        FilterJob job = new FilterJob
        {
            Source = source, Output = output
        };
        BlockRegion region = ((ContextSource)this).d();
        job.Radius = kernelSize / 2;
        // Height is the element count divided by the width, e.g. 12000 values at width 100 give
        // 100 rows; it is used only to skip neighbours below the last row.
        job.Height = job.Source.Count / region.c();
        int rows = region.t();
        job.Width = region.c();
        job.RangeTable = rangeTable;
        job.SpatialKernel = spatialKernel;
        // Rows are the unit of parallel work; each FilterRows call fills every pixel of one row.
        Parallel.For(0, rows, job.FilterRows);
    }

    private double[,] CreateRangeTable(double sigma, double exponent)
    {
        double[,] table = new double[256, 256];
        for (int i = 0; i < 256; i++)
        {
            for (int j = 0; j < 256; j++)
            {
                // The weight falls as the intensity gap grows: with sigma 10 and exponent 2, a gap
                // of 10 gives exp(-0.5) ≈ 0.61 and a gap of 0 gives 1. The table covers every pair
                // of byte values, so any two channel values can be looked up directly.
                table[i, j] = Math.Exp(-0.5 * Math.Pow(Math.Abs(i - j) / sigma, exponent));
            }
        }
        return table;
    }

    private double[,] CreateSpatialKernel(int size, double scale, double exponent)
    {
        int center = size >> 1;
        // The array is size + 1 wide so that an even size, whose window spans size + 1 offsets,
        // still fits; for an odd size the last row and column go unused.
        double[,] kernel = new double[size + 1, size + 1];
        for (int i = 0; i < size + 1; i++)
        {
            int dy = (i - center) * (i - center);
            for (int j = 0; j < size + 1; j++)
            {
                int dx = (j - center) * (j - center);
                // The squared distance is divided by scale before the root, so with exponent 2 the
                // weight is exp(-0.5 * d² / scale); for size 4 and scale 2, the corner (0, 0) has
                // d² = 8 and weight exp(-2) ≈ 0.14.
                kernel[i, j] = Math.Exp(-0.5 * Math.Pow(Math.Sqrt((dy + dx) / scale), exponent));
            }
        }
        return kernel;
    }

    private sealed class FilterJob
    {
        public int Width;

        public IList<int> Source;

        public int Radius;

        public int Height;

        public double[,] SpatialKernel;

        public double[,] RangeTable;

        public IList<int> Output;

        internal void FilterRows(int row)
        {
            for (int x = 0; x < Width; x++)
            {
                int index = row * Width + x;
                double sumRed = 0d;
                double sumGreen = 0d;
                double sumBlue = 0d;
                double weightedRed = 0d;
                double weightedGreen = 0d;
                double weightedBlue = 0d;
                int pixel = Source[index];
                // Channels are the bytes at bits 16, 8 and 0; the top byte is left alone until the
                // result is packed.
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                for (int dy = -Radius; dy <= Radius; dy++)
                {
                    int rowOffset = dy * Width;
                    for (int dx = -Radius; dx <= Radius; dx++)
                    {
                        int neighbor = index + dx + rowOffset;
                        // Neighbours past the left, right, top or bottom edge are skipped.
                        if (neighbor >= 0 && x + dx >= 0 && x + dx < Width && row + dy < Height)
                        {
                            int neighborPixel = Source[neighbor];
                            byte neighborRed = (byte)(neighborPixel >> 16);
                            byte neighborGreen = (byte)(neighborPixel >> 8);
                            byte neighborBlue = (byte)neighborPixel;
                            // The spatial weight depends only on the offset, so all three channels
                            // share it, while each channel gets its own range weight.
                            double weight = SpatialKernel[dx + Radius, dy + Radius];
                            double redWeight = weight * RangeTable[neighborRed, red];
                            double greenWeight = weight * RangeTable[neighborGreen, green];
                            double blueWeight = weight * RangeTable[neighborBlue, blue];
                            sumRed += redWeight;
                            sumGreen += greenWeight;
                            sumBlue += blueWeight;
                            weightedRed += redWeight * neighborRed;
                            weightedGreen += greenWeight * neighborGreen;
                            weightedBlue += blueWeight * neighborBlue;
                        }
                    }
                }
                // Alpha keeps the centre pixel's top byte. When sigma, scale and both exponents
                // are positive, the centre always passes the bounds test with spatial and range
                // weights of exp(0) = 1, so each sum is at least 1 and the divisions do not hit
                // zero.
                Output[index] = pixel >> 24 << 24 | (byte)(weightedRed / sumRed) << 16 | (byte)(weightedGreen / sumGreen) << 8 | (byte)(weightedBlue / sumBlue);
            }
        }
    }
}
