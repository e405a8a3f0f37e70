namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the bilateral smoothing filter.
    /// </summary>
    public class BilateralSmoothingFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Gets or sets the kernel size.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// Gets or sets the factor of the spatial weights.
        /// </summary>
        public double SpatialFactor { get; set; }

        /// <summary>
        /// Gets or sets the power of the spatial weights.
        /// </summary>
        public double SpatialPower { get; set; }

        /// <summary>
        /// Gets or sets the factor of the color weights.
        /// </summary>
        public double ColorFactor { get; set; }

        /// <summary>
        /// Gets or sets the power of the color weights.
        /// </summary>
        public double ColorPower { get; set; }
    }
}
