namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the sharpen filter.
    /// </summary>
    public class SharpenFilterOptions : ConvolutionFilterOptions
    {
        /// <summary>
        /// Gets or sets the kernel size; 0 uses the fixed Laplacian kernel.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// Gets or sets the sigma of the Gaussian kernel.
        /// </summary>
        public double Sigma { get; set; }
    }
}
