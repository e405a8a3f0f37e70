/*
 * Builds a sharpening convolution kernel for SharpenFilterOptions whose weights sum to 1. The
 * kernel comes either from a Laplacian kernel or from a Gaussian turned into a sharpening pattern.
 */
using System;
using Aspose.PSD.ImageFilters.FilterOptions;

internal sealed class SharpenKernelFilter : ConvolutionFilter
{
    public SharpenKernelFilter(FilterOptionsBase filterOptions) : base(filterOptions)
    {
        // Other option types are rejected here, so the cast in CreateKernel holds.
        SharpenFilterOptions fo = FilterOptions as SharpenFilterOptions;
        if (fo == null)
        {
            throw new ArgumentException("Invalid filter options for sharpen filter");
        }
    }

    protected override double[,] CreateKernel()
    {
        SharpenFilterOptions fo = (SharpenFilterOptions)FilterOptions;
        double[,] kernel;
        int kernelSize;
        int denum = 0;
        if (fo.Size == 0)
        {
            kernel = ConvolutionKernels.LaplacianKernel;
            kernelSize = kernel.GetLength(0);
            denum = (int)ConvolutionKernels.SumKernel(kernel);
        }
        else
        {
            kernelSize = fo.Size;
            double tmp;
            double step = fo.Sigma;
            double extremum;

            kernel = ConvolutionKernels.CreateGaussianKernel(kernelSize, step, out extremum);
            // Dividing by the corner makes it 1 and turns the rest into integer weights, capped at
            // 65535 and truncated.
            double mult = kernel[0, 0];
            int tot = 0;
            for (int i = 0; i < kernelSize; ++i)
            {
                for (int j = 0; j < kernelSize; ++j)
                {
                    tmp = kernel[i, j] / mult;
                    if (tmp > 65535d)
                    {
                        tmp = 65535d;
                    }
                    kernel[i, j] = (int)tmp;
                    tot += (int)kernel[i, j];
                }
            }
            var center = kernelSize >> 1;
            for (int i = 0; i < kernelSize; ++i)
            {
                for (int j = 0; j < kernelSize; ++j)
                {
                    if (i == center && j == center)
                    {
                        // The center becomes 2*tot minus itself and the other weights turn
                        // negative, so the new sum is tot. Example: weights 1 2 1 / 2 4 2 / 1 2 1
                        // give tot 16 and center 28, a sum of 28 - 12 = 16; after division the
                        // center is 1.75 and the sum is 1.
                        kernel[i, j] = 2 * tot - kernel[i, j];
                    }
                    else
                    {
                        kernel[i, j] = -kernel[i, j];
                    }
                    denum += (int)kernel[i, j];
                }
            }
        }

        for (int i = 0; i < kernelSize; ++i)
        {
            for (int j = 0; j < kernelSize; ++j)
            {
                // Divides by the sum so the weights total 1.
                kernel[i, j] = kernel[i, j] / denum;
            }
        }

        return kernel;
    }
}
