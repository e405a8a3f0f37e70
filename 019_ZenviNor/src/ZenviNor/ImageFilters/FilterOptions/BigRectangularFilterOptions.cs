namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Class BigRectangularFilterOptions.
    /// </summary>
    public class BigRectangularFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BigRectangularFilterOptions"/> class.
        /// </summary>
        public BigRectangularFilterOptions() : base()
        {
        }
    }
}
