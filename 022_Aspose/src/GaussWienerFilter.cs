/*
 * Deconvolution filter whose kernel is either a fixed smoothing kernel, for radius 0, or a
 * Gaussian, normalised by its sum and placed in a complex array.
 */
using Aspose.PSD.ImageFilters.FilterOptions;
using System;

internal sealed class GaussWienerFilter : DeconvolutionFilterBase
{
    /// <summary>
    /// The base constructor runs before this type check, so options of another type reach the base
    /// before ArgumentException is thrown.
    /// </summary>
    public GaussWienerFilter(FilterOptionsBase options)
        : base(options)
    {
        if (!(options is GaussWienerFilterOptions))
            throw new ArgumentException("Cannot convert the options to GaussWienerFilterOptions.");
    }

    override protected Complex2[,] CreateKernel()
    {
        int size;
        double[,] arrayDouble;
        double sum;

        GaussWienerFilterOptions gaussWienerFilterOptions = (GaussWienerFilterOptions)options;
        if (gaussWienerFilterOptions.Radius == 0)
        {
            arrayDouble = ConvolutionKernels.SmoothingKernel;
            sum = ConvolutionKernels.SumKernel(arrayDouble);
            size = arrayDouble.GetLength(0);
        }
        else
        {
            // Example: radius 3 gives a 7 × 7 kernel.
            size = gaussWienerFilterOptions.Radius * 2 + 1;
            arrayDouble = ConvolutionKernels.CreateGaussianKernel(size, gaussWienerFilterOptions.Smooth, out sum);
        }
       
        // Guards the division below: a zero sum becomes 1, so the weights pass through unchanged
        // instead of dividing by zero.
        sum = sum == 0 ? 1 : sum;

        Complex2[,] arrayDik = new Complex2[size, size];
        for (int j = 0; j < size; j++)
        {
            for (int k = 0; k < size; k++)
            {
                // Each normalised weight goes into zea of its Complex2 element; the element's
                // other members keep their default values.
                arrayDik[k, j].zea = arrayDouble[k, j] / sum;
            }
        }
        return arrayDik;
    }
}
