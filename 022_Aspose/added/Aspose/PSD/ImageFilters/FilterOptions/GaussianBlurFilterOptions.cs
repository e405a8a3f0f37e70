namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the Gaussian blur filter.
    /// </summary>
    public class GaussianBlurFilterOptions : ConvolutionFilterOptions
    {
        /// <summary>
        /// Gets or sets the radius; 0 uses the fixed smoothing kernel.
        /// </summary>
        public int Radius { get; set; }

        /// <summary>
        /// Gets or sets the sigma of the Gaussian kernel.
        /// </summary>
        public double Sigma { get; set; }
    }
}
