/// <summary>
/// Provides the grid layout settings of a style source.
/// </summary>
internal sealed partial class GridSpanInfo : StyleSourceBase
{
    /// <summary>
    /// Creates a new instance of the <see cref="GridSpanInfo"/> class.
    /// </summary>
    /// <param name="original">The original.</param>
    /// <returns>The new instance.</returns>
    internal static GridSpanInfo Create(ColorResolverBase original)
    {
        return new GridSpanInfo(original); 
    }

    /// <summary>
    /// Gets column span of cells in grid layout.
    /// </summary>
    /// <returns></returns>
    public int GetColumnSpan()
    {
        // The metric size is cast to int, dropping any fraction, so 2.7 gives a span of 2.
        return (int)GetMetric(CssProperty.GridColumnspan).GetSize(); 
    }

    /// <summary>
    /// Gets sizing ability of cell in grid layout.
    /// </summary>
    /// <returns></returns>
    public CssLength GetColumnSizing()
    {
        // The length is returned as is, so callers handle its units.
        return GetMetric(CssProperty.GridColumnsizing); 
    }
}
