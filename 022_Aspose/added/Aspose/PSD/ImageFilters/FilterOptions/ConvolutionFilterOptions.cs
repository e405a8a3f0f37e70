namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of a convolution filter: each weighted sum is multiplied by Factor and Bias is added.
    /// </summary>
    public class ConvolutionFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Gets or sets the factor each weighted sum is multiplied by.
        /// </summary>
        public double Factor { get; set; }

        /// <summary>
        /// Gets or sets the bias added to each scaled sum.
        /// </summary>
        public double Bias { get; set; }
    }
}
