namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the Gauss Wiener filter.
    /// </summary>
    public class GaussWienerFilterOptions : DeconvolutionFilterOptions
    {
        /// <summary>
        /// Gets or sets the radius; 0 uses the fixed smoothing kernel.
        /// </summary>
        public int Radius { get; set; }

        /// <summary>
        /// Gets or sets the sigma of the Gaussian kernel.
        /// </summary>
        public double Smooth { get; set; }
    }
}
