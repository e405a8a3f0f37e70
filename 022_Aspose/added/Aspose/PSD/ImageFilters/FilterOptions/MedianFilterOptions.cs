namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the median filter.
    /// </summary>
    public class MedianFilterOptions : FilterOptionsBase
    {
        /// <summary>
        /// Gets or sets the size of the window.
        /// </summary>
        public int Size { get; set; }
    }
}
