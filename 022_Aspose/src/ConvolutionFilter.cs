/*
 * Applies a square convolution kernel to packed 32-bit pixels. GetPixels builds the kernel from
 * the subclass before the base pass runs, so ApplyPixels always works with a kernel created for
 * that call. For each pixel the low three bytes are weighted over the neighborhood, scaled by
 * Factor, offset by Bias and clamped to 0–255, while the top byte is copied from the source.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageFilters.FilterOptions;

internal abstract class ConvolutionFilter : PixelFilterBase
{
    private double[,] _kernel;

    protected abstract double[,] CreateKernel();

    protected ConvolutionFilter(FilterOptionsBase options)
        : base(options)
    {
    }

    /// <summary>
    /// Executes the filter.
    /// </summary>
    public override void GetPixels()
    {
        _kernel = CreateKernel();
        base.GetPixels();
    }

    /// <summary>
    /// Applies the convolution kernel.
    /// </summary>
    /// <param name="srcData">The source data.</param>
    /// <param name="dstData">The destination data.</param>
    protected override void ApplyPixels(IList<int> srcData, IList<int> dstData)
    {
        var srcRectangle = this.ajrf();
        ConvolutionFilterOptions opt = (ConvolutionFilterOptions)ajqy;
        // Number of lines actually present in srcData; neighbors on this line or beyond it are
        // skipped.
        int dataLines = srcData.Count / srcRectangle.Width;
        int KernelSize = _kernel.GetLength(1);
        // Neighborhood radius: a 5-wide kernel gives a span of 2, covering offsets -2 to 2.
        int span = (KernelSize - 1) / 2;
        Rectangle rect = this.ajrf();
        int Height = rect.Height;
        int width = this.ajrf().Width;
        double[,] K = this._kernel;
        for (int Y = 0; Y < Height; Y++)
        {
            for (int X = 0; X < width; X++)
            {
                double TA = 0.0;
                double TG = 0.0;
                double TC = 0.0;
                int n = Y * width + X;
                for (int v = -span; v <= span; v++)
                {
                    int kIndex = v + span;
                    for (int u = -span; u <= span; u++)
                    {
                        int m = n + u + v * width;
                        // Neighbors before the start of the data or past the left or right edge
                        // add nothing, so edge pixels use only part of the kernel.
                        if ((m >= 0) && ((X + u) >= 0) && ((X + u) < width) && ((Y + v) < dataLines))
                        {
                            double k = K[kIndex, u + span];
                            TC += ((srcData[m] >> unchecked((int)0x10)) & unchecked((int)0xff)) * k;
                            TG += ((srcData[m] >> 8) & unchecked((int)0xff)) * k;
                            TA += ((srcData[m] >> 0) & unchecked((int)0xff)) * k;
                        }

                    }
                }

                TC = opt.Factor * TC + opt.Bias;
                TG = opt.Factor * TG + opt.Bias;
                TA = opt.Factor * TA + opt.Bias;

                TC = TC > 255 ? 255 : TC < 0 ? 0 : TC;
                TG = TG > 255 ? 255 : TG < 0 ? 0 : TG;
                TA = TA > 255 ? 255 : TA < 0 ? 0 : TA;
                // Example: scaled sums of 300, 128 and -4 are stored as 255, 128 and 0.
                dstData[n] = (int)(((uint)srcData[n] >> 24) << 24) | ((byte)TC) << 16 | ((byte)TG) << 8 | (byte)TA;
            }
        }
    }
}
