namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the 3x3 box filter.
    /// </summary>
    public class SmallRectangularFilterOptions : FilterOptionsBase
    {
    }
}
