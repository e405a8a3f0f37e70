namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Represents a median filter options
    /// </summary>
    public class MedianFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MedianFilterOptions"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public MedianFilterOptions(int size)
        {
            // Size is stored as given; zero or negative values are not rejected here.
            Size = size;
        }
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public int Size { get; set; }
    }
}
