using SelneNo.ImageFilters.ComplexUtils;

namespace SelneNo.ImageFilters.FilterOptions
{
	/// <summary>
	/// Contains options for Wiener denoising filter using gaussuan psf with spread sigma (<see cref="GaussianDeconvolutionFilterOptions">gauss kernel</see>).
	/// </summary>
	public class GaussWienerFilterOptions : GaussianDeconvolutionFilterOptions
	{
		/// <summary>
		/// Provides kernel to blur image.
		/// </summary>
		public override Complex[,] Kernel => Convolution.ConvolutionFilter.GetGaussianComplex(Size, Sigma);
	}
}
