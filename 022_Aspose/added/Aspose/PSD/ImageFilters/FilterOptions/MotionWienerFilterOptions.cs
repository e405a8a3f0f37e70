namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the motion Wiener filter.
    /// </summary>
    public class MotionWienerFilterOptions : DeconvolutionFilterOptions
    {
        /// <summary>
        /// Gets or sets the length of the motion, in pixels.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets the smoothing of the motion kernel.
        /// </summary>
        public double Smooth { get; set; }

        /// <summary>
        /// Gets or sets the angle of the motion, in degrees.
        /// </summary>
        public double Angle { get; set; }
    }
}
