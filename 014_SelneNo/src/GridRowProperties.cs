/// <summary>
/// Provides the grid row properties of a style source.
/// </summary>
internal sealed partial class GridRowProperties : StyleSourceBase
{
    /// <summary>
    /// Creates the row properties for the specified resolver.
    /// </summary>
    /// <param name="resolver">The resolver.</param>
    /// <returns>The row properties.</returns>
    internal static GridRowProperties Create(ColorResolverBase resolver)
    {
        ColorResolverBase context = resolver;
        return new GridRowProperties(context);
    }

    /// <summary>
    /// Gets the row span.
    /// </summary>
    public int RowSpan()
    {
        // The row span is the size taken from the GridRowspan metric.
        int rowSpan = (int)GetMetric(CssProperty.GridRowspan).GetSize();
        return rowSpan;
    }

    /// <summary>
    /// Gets the row sizing.
    /// </summary>
    public CssLength RowSizing()
    {
        // The metric is returned as is, without conversion to a size.
        CssLength sizing = GetMetric(CssProperty.GridRowsizing);
        return sizing;
    }
}
