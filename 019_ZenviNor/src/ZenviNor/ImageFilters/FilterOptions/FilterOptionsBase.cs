namespace ZenviNor.ImageFilters.FilterOptions
{
    /// <summary>
    /// Class FilterOptionsBase.
    /// </summary>
    public abstract class FilterOptionsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterOptionsBase"/> class.
        /// </summary>
        protected FilterOptionsBase()
        {
        }
    }
}
