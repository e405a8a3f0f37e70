namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// The options a filter is created from; their type selects the filter.
    /// </summary>
    public abstract class FilterOptionsBase
    {
    }
}
