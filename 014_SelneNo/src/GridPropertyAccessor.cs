/*
 * Exposes grid layout properties of a style source. Each getter reads one property value and hands
 * it to the factory of a typed view. The span and placement getters pass the whole source instead,
 * so their factories receive every property. No result is cached here, so each call goes back to
 * the source.
 */
using System.Diagnostics.CodeAnalysis;


internal sealed partial class GridPropertyAccessor : StyleSourceBase {
    internal static GridPropertyAccessor Create(StyleSource thatElement)
    {
        return new GridPropertyAccessor(thatElement);
    }

    public GridSpanInfo GetGridSpan()
    {
        return GridSpanInfo.Create(GetSource());
    }

    public RangeValue GetGridColumn()
    {
        return RangeValue.Create(GetValue(CssProperty.GridColumn));
    }

    public EntryList GetGridColumns()
    {
        return EntryList.Create(GetValue(CssProperty.GridColumns));
    }

    public GridRowProperties GetGridPlacement()
    {
        return GridRowProperties.Create(GetSource());
    }

    public RangeValue GetGridRow()
    {
        return RangeValue.Create(GetValue(CssProperty.GridRow));
    }

    public EntryList GetGridRows()
    {
        return EntryList.Create(GetValue(CssProperty.GridRows));
    }

    public PaintInfo GetGridCell()
    {
        return PaintInfo.Create(GetValue(CssProperty.GridCell));
    }

    public EnumerableValue GetGridTemplate()
    {
        return EnumerableValue.FromValue(GetValue(CssProperty.GridTemplate));
    }
}
