namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Class SmallRectangularFilterOptions.
    /// </summary>
    public class SmallRectangularFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmallRectangularFilterOptions"/> class.
        /// </summary>
        public SmallRectangularFilterOptions() : base()
        {
        }
    }
}
