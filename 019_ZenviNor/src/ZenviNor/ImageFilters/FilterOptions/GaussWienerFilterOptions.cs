namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Represents a Gauss-Wiener filter options
    /// </summary>
    public class GaussWienerFilterOptions : DeconvolutionFilterOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GaussWienerFilterOptions"/> class.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="smooth">The smooth.</param>
        public GaussWienerFilterOptions(int radius, double smooth)
        {
            // Values are stored as given, with no range check. Snr, Brightness and Grayscale keep
            // the base defaults.
            Radius = radius;
            Smooth = smooth;
        }
        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>
        /// The radius.
        /// </value>
        public int Radius { get; set; }
        /// <summary>
        /// Gets or sets the smooth.
        /// </summary>
        /// <value>
        /// The smooth.
        /// </value>
        public double Smooth { get; set; }
    }

}
