/// <summary>
/// Reads the grid related style values.
/// </summary>
internal sealed class GridStyleReader : StyleResolverBase
{
    private GridStyleReader(ComputedStyle style)
        : base(style)
    {
    }

    /// <summary>
    /// The constructor is private, so instances come only from here, and each call makes a new
    /// reader over the given style.
    /// </summary>
    internal static GridStyleReader Create(ComputedStyle style)
    {
        return new GridStyleReader(style);
    }

    /// <summary>
    /// Grid offset and span are built from the whole style provider, while the other getters each
    /// wrap a single property value.
    /// </summary>
    public GridCell2 GetGridOffset()
    {
        return GridCell2.Create(this.GetProvider());
    }

    public DimensionSpec GetGridColumn()
    {
        // Each getter builds a new value object on every call, and nothing is cached.
        return DimensionSpec.Create(this.GetPropertyValue(CssProperty2.GridColumn));
    }

    public SourceItemCollector GetGridColumns()
    {
        return SourceItemCollector.Create(this.GetPropertyValue(CssProperty2.GridColumns));
    }

    public GridSpanValue GetGridSpan()
    {
        return GridSpanValue.Create(this.GetProvider());
    }

    public DimensionSpec GetGridRow()
    {
        return DimensionSpec.Create(this.GetPropertyValue(CssProperty2.GridRow));
    }

    public SourceItemCollector GetGridRows()
    {
        return SourceItemCollector.Create(this.GetPropertyValue(CssProperty2.GridRows));
    }

    public PaintSettingsInfo GetGridCell()
    {
        return PaintSettingsInfo.Create(this.GetPropertyValue(CssProperty2.GridCell));
    }

    public NameListValue GetGridTemplate()
    {
        return NameListValue.Create(this.GetPropertyValue(CssProperty2.GridTemplate));
    }
}
