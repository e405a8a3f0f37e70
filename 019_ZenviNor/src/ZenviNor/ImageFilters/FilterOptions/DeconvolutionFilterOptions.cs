namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Represents a deconvolution filter options
    /// </summary>
    public abstract class DeconvolutionFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeconvolutionFilterOptions"/> class.
        /// </summary>
        protected DeconvolutionFilterOptions()
        {
            // These defaults run before any subclass constructor body, so every deconvolution
            // option set starts with them unless the caller changes them.
            Snr = 0.007;
            Brightness = 1.15;
            Grayscale = false;
        }
        /// <summary>
        /// Gets or sets the signal to noise ratio.
        /// </summary>
        /// <value>
        /// The signal to noise ratio.
        /// </value>
        public double Snr { get; set; }
        /// <summary>
        /// Gets or sets the brightness of the image.
        /// </summary>
        /// <value>
        /// The brightness .
        /// </value>
        public double Brightness { get; set; }
        /// <summary>
        /// Gets or sets a bool value indicating whether this 
        /// <see cref="DeconvolutionFilterOptions" /> is grayscale.
        /// </summary>
        /// <value>
        /// <c>true</c> if grayscale; otherwise, <c>false</c>.
        /// </value>
        public bool Grayscale { get; set; }
    }
}
