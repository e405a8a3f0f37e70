internal sealed partial class GridRowLayout : StyleBase
{
    internal static GridRowLayout Create(ComponentRegistry registry)
    {
        return new GridRowLayout(registry);
    }

    public int GetGridRowspan()
    {
        // Row span is the Weight of the WeightedOwner stored under GridRowspan, cast to int.
        return (int)GetValue<WeightedOwner>(CssProperty.GridRowspan).Weight();
    }

    public CssLength GetGridRowsizing()
    {
        return GetValue<CssLength>(CssProperty.GridRowsizing);
    }
}
