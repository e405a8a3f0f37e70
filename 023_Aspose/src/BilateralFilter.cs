using System;
using System.Numerics;

/// <summary>
/// This Filter performs Bilateral filtering on ARGB pixels.
/// 
/// It uses a spatial weight cache and a photometric weight cache,
/// both built from the filter settings.
/// </summary>
sealed internal class BilateralFilter : TileSource
{
    private readonly double[,] domainWeights; // cache for gaussian domain weights
    private readonly double[,] rangeWeights;  // cache for gaussian range weights
    private readonly int kernelSize;          // kernel size == 2r+1

    /// <summary>
    /// Constructs a BilateralFilter
    /// </summary>
    /// <param name="bilateralBlur">Specifies the bilateralBlur parameters</param>
    public BilateralFilter(ProviderBase bilateralBlur)
        : base(bilateralBlur)
    {
        FilterSettings b = GetSource() as FilterSettings;
        if (b == null)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405860976));
        }
        kernelSize = b.d();
        domainWeights = CreateDomainCache(kernelSize, b.inu(), b.v());
        rangeWeights = CreateRangeCache(b.c(), b.t());
    }

    /// <summary>
    /// For each pixel, the red, green and blue values are averages of the neighbours, weighted by
    /// distance times channel similarity. Alpha is copied from the centre pixel.
    /// </summary>
    protected override void FillBuffer(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> output)
    {
        ImageRegion region = ((CodecBase2)this).Options();
        int radius = this.kernelSize / 2;
        // Rows that are actually present in the source; neighbours beyond them are skipped.
        int availableRows = source.Count / region.c();
        int height = region.t();
        int width = region.c();
        double[,] range = rangeWeights;
        double[,] domain = domainWeights;

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int idx = y * width + x;
                double weightRed = 0;
                double weightGreen = 0;
                double weightBlue = 0;
                double red = 0;
                double green = 0;
                double blue = 0;
                int center = source[idx];
                byte centerRed = (byte)(center >> 16);
                byte centerGreen = (byte)(center >> 8);
                byte centerBlue = (byte)center;
                for (int i = -radius; i <= radius; i++)
                {
                    int rowOffset = i * width;
                    for (int j = -radius; j <= radius; j++)
                    {
                        int pos = idx + j + rowOffset;
                        // Neighbours past the left or right edge, above the first row or at or
                        // past the row count are left out.
                        if (pos >= 0 && x + j >= 0 && x + j < width && y + i < availableRows)
                        {
                            int pixel = source[pos];
                            byte r = (byte)(pixel >> 16);
                            byte g = (byte)(pixel >> 8);
                            byte bl = (byte)pixel;
                            double spatial = domain[j + radius, i + radius];
                            double wr = spatial * range[r, centerRed];
                            double wg = spatial * range[g, centerGreen];
                            double wb = spatial * range[bl, centerBlue];

                            weightRed += wr;
                            weightGreen += wg;
                            weightBlue += wb;
                            red += wr * r;
                            green += wg * g;
                            blue += wb * bl;
                        }
                    }
                }
                // Each weighted sum is divided by its total weight and cut to a byte.
                output[idx] = ((center >> 24) << 24) | ((byte)(red / weightRed) << 16) | ((byte)(green / weightGreen) << 8) | (byte)(blue / weightBlue);
            }
        }
    }

    /// <summary>
    /// Creates a gaussian cache of the requested size
    /// </summary>
    /// <param name="sigma"> The gaussian's sigma</param>
    /// <param name="n">Power</param>
    /// <returns>The gaussian cache</returns>
    private double[,] CreateRangeCache(double sigma, double n)
    {
        // Indexed by the two 8-bit channel values; the weight depends only on how far apart they
        // are.
        double[,] gaussian = new double[256, 256];
        for (int x = 0; x < 256; x++)
        {
            for (int y = 0; y < 256; y++)
            {
                // For example, with sigma 10 and power 2, a difference of 20 gives exp(-0.5 * 4),
                // about 0.135.
                double dx = Math.Abs(x - y) / sigma;
                gaussian[x, y] = Math.Exp(-0.5 * Math.Pow(dx, n));
            }
        }
        return gaussian;
    }

    /// <summary>
    /// Spatial weights indexed by offset plus radius, with the radius taken as half of x_rad.
    /// </summary>
    private double[,] CreateDomainCache(int x_rad, double den, double s)
    {
        int r = x_rad >> 1;
        double[,] gaussian = new double[x_rad + 1, x_rad + 1];

        for (int x = 0; x < x_rad + 1; x++)
        {
            int cv = (x - r) * (x - r);
            for (int y = 0; y < x_rad + 1; y++)
            {
                int rv = (y - r) * (y - r);
                double dx = System.Math.Sqrt((cv + rv) / den);
                gaussian[x, y] = System.Math.Exp(-0.5 * System.Math.Pow(dx, s));
            }
        }
        return gaussian;
    }
}
