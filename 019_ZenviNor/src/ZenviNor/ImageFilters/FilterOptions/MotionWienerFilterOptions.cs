namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Represents a Motion_Wiener filter options
    /// </summary>
    public class MotionWienerFilterOptions : DeconvolutionFilterOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MotionWienerFilterOptions"/> class.
        /// </summary>
        /// <param name="lenght">The lenght.</param>
        /// <param name="smooth">The smooth.</param>
        /// <param name="angle">The angle.</param>
        public MotionWienerFilterOptions(int lenght, double smooth, double angle)
        {
            // Length receives the parameter spelled lenght. All three values are stored unchecked,
            // and Angle is kept in whatever unit the caller passes.
            Length = lenght;
            Smooth = smooth;
            Angle = angle;
        }
        /// <summary>
        /// Gets or sets the lenght.
        /// </summary>
        /// <value>
        /// The lenght.
        /// </value>
        public int Length { get; set; }
        /// <summary>
        /// Gets or sets the smooth.
        /// </summary>
        /// <value>
        /// The smooth.
        /// </value>
        public double Smooth { get; set; }
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public double Angle { get; set; }
    }
}
