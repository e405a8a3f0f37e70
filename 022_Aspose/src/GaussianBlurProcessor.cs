/*
 * Builds the convolution kernel for a Gaussian blur. The constructor accepts only
 * GaussianBlurFilterOptions found in ajqy. BuildNormalizedKernel, overriding dkd, picks either a
 * fixed smoothing kernel or a generated Gaussian one, then scales it by its sum.
 */
using System;

/// <summary>
/// Gaussian filter perform
/// </summary>
internal sealed class GaussianBlurProcessor : dkd
{
    public GaussianBlurProcessor(Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
    {
        Aspose.PSD.ImageFilters.FilterOptions.GaussianBlurFilterOptions filter =
            ajqy as Aspose.PSD.ImageFilters.FilterOptions.GaussianBlurFilterOptions;

        // The as-cast gives null both when ajqy is null and when it holds another options type, so
        // either case throws here.
        if (filter == null)
        {
            throw new System.ArgumentException(StringTable.DecodeString(2109691839));
        }
    }

    protected override double[,] BuildNormalizedKernel()
    {
        double[,] kernel;
        double sum;
        int size;

        Aspose.PSD.ImageFilters.FilterOptions.GaussianBlurFilterOptions filter =
            (Aspose.PSD.ImageFilters.FilterOptions.GaussianBlurFilterOptions)ajqy;

        if (filter.Radius == 0)
        {
            kernel = ConvolutionKernels.SmoothingKernel;
            sum = ConvolutionKernels.SumKernel(kernel);
            size = kernel.GetLength(0);
        }
        else
        {
            // The kernel is centred on the pixel, so radius 2 gives a 5 by 5 kernel.
            size = (filter.Radius * 2) + 1;
            kernel = ConvolutionKernels.CreateGaussianKernel(size, filter.Sigma, out sum);
        }

        // A zero sum is replaced by 1 so the division below cannot yield infinities or NaN.
        sum = sum == 0 ? 1 : sum;

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                kernel[i, j] /= sum;
            }
        }

        return kernel;
    }
}
