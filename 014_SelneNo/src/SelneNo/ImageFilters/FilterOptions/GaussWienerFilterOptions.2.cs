/*
 * Reuses the inherited size and sigma and exposes the kernel as a complex Gaussian built from
 * them.
 */
using SelneNo.ImageFilters.ComplexUtils;
using SelneNo.ImageFilters.Convolution;
namespace SelneNo.ImageFilters.FilterOptions
{
	public class GaussWienerFilterOptions : GaussianDeconvolutionFilterOptions
	{
		/// <summary>
		/// Calls GetGaussianComplex on every read, using the current Size and Sigma.
		/// </summary>
		public override Complex[,] Kernel
		{
			get
			{
				return ConvolutionFilter.GetGaussianComplex(this.Size, this.Sigma);
			}
		}

		public GaussWienerFilterOptions(int size, double sigma) : base(size, sigma)
		{
		}

		public GaussWienerFilterOptions()
		{
		}
	}
}
