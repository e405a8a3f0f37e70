/*
 * Maps properties to the element configurations they apply to, and turns resolved values into
 * colours and lengths. Value resolution is left to subclasses through the two abstract
 * ResolveValue overloads, which GetColor and GetUnit build on. IsAllowed uses one static table of
 * filters. The table is built on the first call and then shared by every instance. A property
 * missing from the table is allowed for any config, and one present is allowed only when its
 * filter matches the config.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// Resolves CSS property values and tells whether a property applies to an element.
/// </summary>
internal abstract class CssPropertyRules
{
    /// <summary>
    /// Static cache keyed by property. It is null until IsAllowed first runs, and after that the
    /// same table serves all instances.
    /// </summary>
    private static DefaultedDictionary<CssProperty2, IFilter<IScopedConfig>> filters;

    internal abstract ValueCodeBase ResolveValue(CssProperty2 property);

    internal abstract ValueCodeBase ResolveValue(CssProperty2 property, string value);

    protected CssPropertyRules()
    {
    }

    internal System.Drawing.Color GetColor(CssProperty2 property)
    {
        // The resolved value is cast to TypedRecord, so a property that resolves to any other type
        // raises InvalidCastException. The colour comes from the record's sub-record.
        return ((TypedRecord)ResolveValue(property)).GetSubRecord().ToColor();
    }

    internal CssLength GetUnit(CssProperty2 property)
    {
        // Wraps whatever the one-argument ResolveValue returns for the property in a CssLength.
        return CssLength.Create(ResolveValue(property));
    }

    public bool IsAllowed(CssProperty2 property, IScopedConfig config)
    {
        if (filters == null)
        {
            filters = CreateFilters();
        }

        // For example, EmptyCells has an entry whose filter lists only TableCell, so the result is
        // that filter's Matches on config. A property with no entry short-circuits to true without
        // touching any filter.
        return !filters.HasKey(property) || filters.Get(property).Matches(config);
    }

    private static DefaultedDictionary<CssProperty2, IFilter<IScopedConfig>> CreateFilters()
    {
        DefaultedDictionary<CssProperty2, IFilter<IScopedConfig>> result = new DefaultedDictionary<CssProperty2, IFilter<IScopedConfig>>();
        // Each entry pairs a property with one filter. DisplayFilter takes a list of display
        // values and PositionTypeFilter a list of position types, and both are tested against the
        // config in IsAllowed.
        result.Set(CssProperty2.BorderCollapse, new DisplayFilter(new[] { Display.Table, Display.InlineTable }));
        result.Set(CssProperty2.BorderSpacing, new DisplayFilter(new[] { Display.Table, Display.InlineTable }));
        // new PositionType[1] is a one-element array holding PositionType's default (zero) value.
        // This entry applies the ! operator to that filter, while the Left, Right, Top and ZIndex
        // entries call Negate() on the same kind of filter.
        result.Set(CssProperty2.Bottom, !new PositionTypeFilter(new PositionType[1]));
        result.Set(CssProperty2.CaptionSide, new DisplayFilter(new[] { Display.TableCaption }));
        result.Set(CssProperty2.Clear, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        result.Set(CssProperty2.Clip, new PositionTypeFilter(new[] { PositionType.Absolute, PositionType.Fixed }));
        result.Set(CssProperty2.EmptyCells, new DisplayFilter(new[] { Display.TableCell }));
        result.Set(CssProperty2.Left, new PositionTypeFilter(new PositionType[1]).Negate());
        result.Set(CssProperty2.ListStyleImage, new DisplayFilter(new[] { Display.ListItem }));
        result.Set(CssProperty2.ListStylePosition, new DisplayFilter(new[] { Display.ListItem }));
        result.Set(CssProperty2.ListStyleType, new DisplayFilter(new[] { Display.ListItem }));
        result.Set(CssProperty2.ListStyle, new DisplayFilter(new[] { Display.ListItem }));
        // The margin list includes None, Inline, RunIn, Table and TableCaption, but no TableCell,
        // TableRow, TableColumn or row and column group values. The same list is repeated for all
        // five margin entries.
        result.Set(CssProperty2.Margin, new DisplayFilter(new[] { Display.Block, Display.Inline, Display.InlineBlock, Display.InlineTable, Display.ListItem, Display.None, Display.RunIn, Display.Table, Display.TableCaption }));
        result.Set(CssProperty2.MarginBottom, new DisplayFilter(new[] { Display.Block, Display.Inline, Display.InlineBlock, Display.InlineTable, Display.ListItem, Display.None, Display.RunIn, Display.Table, Display.TableCaption }));
        result.Set(CssProperty2.MarginLeft, new DisplayFilter(new[] { Display.Block, Display.Inline, Display.InlineBlock, Display.InlineTable, Display.ListItem, Display.None, Display.RunIn, Display.Table, Display.TableCaption }));
        result.Set(CssProperty2.MarginRight, new DisplayFilter(new[] { Display.Block, Display.Inline, Display.InlineBlock, Display.InlineTable, Display.ListItem, Display.None, Display.RunIn, Display.Table, Display.TableCaption }));
        result.Set(CssProperty2.MarginTop, new DisplayFilter(new[] { Display.Block, Display.Inline, Display.InlineBlock, Display.InlineTable, Display.ListItem, Display.None, Display.RunIn, Display.Table, Display.TableCaption }));
        // The min and max height and width entries share one list of table-related display values,
        // passed through the ! operator. The list includes Table and InlineTable but not
        // TableCell.
        result.Set(CssProperty2.MaxHeight, !new DisplayFilter(new[] { Display.Table, Display.TableCaption, Display.TableColumn, Display.TableColumnGroup, Display.TableFooterGroup, Display.TableHeaderGroup, Display.InlineTable, Display.TableRow, Display.TableRowGroup }));
        result.Set(CssProperty2.MaxWidth, !new DisplayFilter(new[] { Display.Table, Display.TableCaption, Display.TableColumn, Display.TableColumnGroup, Display.TableFooterGroup, Display.TableHeaderGroup, Display.InlineTable, Display.TableRow, Display.TableRowGroup }));
        result.Set(CssProperty2.MinHeight, !new DisplayFilter(new[] { Display.Table, Display.TableCaption, Display.TableColumn, Display.TableColumnGroup, Display.TableFooterGroup, Display.TableHeaderGroup, Display.InlineTable, Display.TableRow, Display.TableRowGroup }));
        result.Set(CssProperty2.MinWidth, !new DisplayFilter(new[] { Display.Table, Display.TableCaption, Display.TableColumn, Display.TableColumnGroup, Display.TableFooterGroup, Display.TableHeaderGroup, Display.InlineTable, Display.TableRow, Display.TableRowGroup }));
        result.Set(CssProperty2.Orphans, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        result.Set(CssProperty2.Overflow, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        // Padding and its four sides share one list of row, column and group display values,
        // passed through Negate(). TableCell is not in that list.
        result.Set(CssProperty2.Padding, new DisplayFilter(new[] { Display.TableRowGroup, Display.TableHeaderGroup, Display.TableFooterGroup, Display.TableRow, Display.TableColumnGroup, Display.TableColumn }).Negate());
        result.Set(CssProperty2.PaddingBottom, new DisplayFilter(new[] { Display.TableRowGroup, Display.TableHeaderGroup, Display.TableFooterGroup, Display.TableRow, Display.TableColumnGroup, Display.TableColumn }).Negate());
        result.Set(CssProperty2.PaddingLeft, new DisplayFilter(new[] { Display.TableRowGroup, Display.TableHeaderGroup, Display.TableFooterGroup, Display.TableRow, Display.TableColumnGroup, Display.TableColumn }).Negate());
        result.Set(CssProperty2.PaddingRight, new DisplayFilter(new[] { Display.TableRowGroup, Display.TableHeaderGroup, Display.TableFooterGroup, Display.TableRow, Display.TableColumnGroup, Display.TableColumn }).Negate());
        result.Set(CssProperty2.PaddingTop, new DisplayFilter(new[] { Display.TableRowGroup, Display.TableHeaderGroup, Display.TableFooterGroup, Display.TableRow, Display.TableColumnGroup, Display.TableColumn }).Negate());
        result.Set(CssProperty2.Right, new PositionTypeFilter(new PositionType[1]).Negate());
        result.Set(CssProperty2.TableLayout, new DisplayFilter(new[] { Display.Table, Display.InlineTable }));
        // TextAlign extends the Block, ListItem, Table list used by Clear, Orphans, Overflow,
        // TextIndent and Widows with TableCell, InlineBlock and TableCaption.
        result.Set(CssProperty2.TextAlign, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table, Display.TableCell, Display.InlineBlock, Display.TableCaption }));
        result.Set(CssProperty2.TextIndent, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        result.Set(CssProperty2.Top, new PositionTypeFilter(new PositionType[1]).Negate());
        result.Set(CssProperty2.VerticalAlign, new DisplayFilter(new[] { Display.Inline, Display.InlineTable, Display.InlineBlock, Display.TableCell }));
        result.Set(CssProperty2.TextIndent, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        result.Set(CssProperty2.Widows, new DisplayFilter(new[] { Display.Block, Display.ListItem, Display.Table }));
        result.Set(CssProperty2.ZIndex, new PositionTypeFilter(new PositionType[1]).Negate());
        return result;
    }
}
