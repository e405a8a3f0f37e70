namespace Aspose.PSD.ImageFilters.FilterOptions
{
    /// <summary>
    /// Options of the 5x5 box filter.
    /// </summary>
    public class BigRectangularFilterOptions : FilterOptionsBase
    {
    }
}
