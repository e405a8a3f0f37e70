/*
 * Applies a bilateral blur to tiles of packed 32-bit pixels. The constructor builds two tables
 * once from the options: spatial weights indexed by neighbor offset, and range weights indexed by
 * a pair of channel intensities. CopyTileData averages each pixel's neighborhood per channel,
 * weighting each neighbor by the product of both tables, and keeps the center pixel's alpha.
 */
using System;
using System.Collections.Generic;

internal sealed class BilateralFilter : TileSourceBase
{
    private readonly double[,] spatialKernel;
    private readonly double[,] rangeKernel;
    private readonly int kernelSize;

    public BilateralFilter(IDrawOptions options)
        : base(options)
    {
        // Other option types cannot supply the density, sigma and power values read below.
        if (!(amab is RenderOptions5 renderOptions))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923425360));
        }
        this.kernelSize = renderOptions.GetDensity();
        this.spatialKernel = this.CreateSpatialKernel(this.kernelSize, renderOptions.GetWidth(), renderOptions.GetHeight());
        this.rangeKernel = this.CreateRangeKernel(renderOptions.GetMargin(), renderOptions.GetScale());
    }

    protected override void CopyTileData(IList<int> source, IList<int> destination)
    {
        // Size 5 gives radius 2 and offsets -2..2; an even size 4 also gives radius 2, which still
        // fits the size+1 spatial table.
        int radius = this.kernelSize / 2;
        // This comes from the source length, so rows past the tile's Height are read whenever the
        // source holds more rows.
        int rowCount = source.Count / this.GetBounds().Width;
        int height = this.GetBounds().Height;
        int width = this.GetBounds().Width;
        double[,] rangeWeights = this.rangeKernel;
        double[,] spatialWeights = this.spatialKernel;
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                int pixelIndex = y * width + x;
                double redWeightSum = 0.0;
                double greenWeightSum = 0.0;
                double blueWeightSum = 0.0;
                double redSum = 0.0;
                double greenSum = 0.0;
                double blueSum = 0.0;
                int pixel = source[pixelIndex];
                byte red = (byte) (pixel >> 16);
                byte green = (byte) (pixel >> 8);
                byte blue = (byte) pixel;
                for (int offsetY = -radius; offsetY <= radius; ++offsetY)
                {
                    int rowOffset = offsetY * width;
                    for (int offsetX = -radius; offsetX <= radius; ++offsetX)
                    {
                        int neighborIndex = pixelIndex + offsetX + rowOffset;
                        // With the column inside 0..width-1, a row above the top yields a negative
                        // index, so these tests keep every read inside the source. Skipped
                        // neighbors add no weight.
                        if (neighborIndex >= 0 && x + offsetX >= 0 && x + offsetX < width && y + offsetY < rowCount)
                        {
                            int neighbor = source[neighborIndex];
                            byte neighborRed = (byte) (neighbor >> 16);
                            byte neighborGreen = (byte) (neighbor >> 8);
                            byte neighborBlue = (byte) neighbor;
                            double spatialWeight = spatialWeights[offsetX + radius, offsetY + radius];
                            double redWeight = spatialWeight * rangeWeights[neighborRed, red];
                            double greenWeight = spatialWeight * rangeWeights[neighborGreen, green];
                            double blueWeight = spatialWeight * rangeWeights[neighborBlue, blue];
                            redWeightSum += redWeight;
                            greenWeightSum += greenWeight;
                            blueWeightSum += blueWeight;
                            redSum += redWeight * neighborRed;
                            greenSum += greenWeight * neighborGreen;
                            blueSum += blueWeight * neighborBlue;
                        }
                    }
                }
                // The center always passes the bounds test and, with positive sigma and power,
                // weighs 1, so each weight sum is nonzero. The averages stay within 0..255, and
                // the 24-bit shifts keep only the original alpha.
                destination[pixelIndex] = pixel >> 24 << 24 | (byte) (redSum / redWeightSum) << 16 | (byte) (greenSum / greenWeightSum) << 8 | (byte) (blueSum / blueWeightSum);
            }
        }
    }

    private double[,] CreateRangeKernel(double sigma, double power)
    {
        double[,] kernel = new double[256, 256];
        for (int first = 0; first < 256; ++first)
        {
            for (int second = 0; second < 256; ++second)
            {
                // With sigma 20 and power 2, intensities 10 apart weigh exp(-0.125) ≈ 0.88.
                kernel[first, second] = Math.Exp(-0.5 * Math.Pow(Math.Abs(first - second) / sigma, power));
            }
        }
        return kernel;
    }

    private double[,] CreateSpatialKernel(int size, double sigma, double power)
    {
        int center = size >> 1;
        // Sized size+1 in both dimensions, and both loops fill every entry.
        double[,] kernel = new double[size + 1, size + 1];
        for (int row = 0; row < size + 1; ++row)
        {
            int rowDistance = (row - center) * (row - center);
            for (int column = 0; column < size + 1; ++column)
            {
                int columnDistance = (column - center) * (column - center);
                // Sigma divides the squared distance; with sigma 2 and power 2, a diagonal
                // neighbor (distance² 2) weighs exp(-0.5) ≈ 0.61.
                kernel[row, column] = Math.Exp(-0.5 * Math.Pow(Math.Sqrt((rowDistance + columnDistance) / sigma), power));
            }
        }
        return kernel;
    }
}
