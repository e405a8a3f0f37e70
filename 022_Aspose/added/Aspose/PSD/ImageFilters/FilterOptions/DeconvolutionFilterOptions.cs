namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of a Wiener deconvolution filter.
    /// </summary>
    public abstract class DeconvolutionFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Gets or sets the signal-to-noise ratio.
        /// </summary>
        public double Snr { get; set; }

        /// <summary>
        /// Gets or sets the brightness factor of the result.
        /// </summary>
        public double Brightness { get; set; }
    }
}
