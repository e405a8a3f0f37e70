/*
 * Turns a grid layout context into a single table element: one row layout per grid row, each
 * holding one cell per grid column, looked up by row rank and column index. Each cell gets its own
 * property bag that starts with the column weight and may gain the item's label and weight; that
 * same bag is passed to every item node and text part in the cell.
 */
using System;
using System.Collections.Generic;

internal sealed class TableGraphicBuilder : TextFrameLayout
{
    public TableGraphicBuilder(ILayoutSource source, LayoutOptions8 options) : base(source, options) { }

    protected override IEnumerable<LayoutElement3> EnumerateBlocks(LayoutContext8 context)
    {
        var grid = context as GridLayout;
        // A non-grid context or one with no rows yields null, not an empty sequence.
        if (grid == null || grid.GetRows().Count == 0)
            return null;

        var table = new FieldVisitorNode();
        table.GetProperties().Add(PropertyKey.Indent, GetIndent());
        table.GetProperties().Add(PropertyKey.Spacing, GetSpacing());
        foreach (ScoredItem row in grid.GetRows())
        {
            var rowLayout = new CellLayout(row.GetScore());
            foreach (ValueRecord2 column in grid.GetColumns())
            {
                var item = grid.GetCells()[row.GetRank(), column.GetIndex()];
                var cell = CreateCell(column, item);
                rowLayout.MergeInto(cell);
            }

            table.MergeInto(rowLayout);
        }

        return new LayoutElement3[] { table };
    }

    private LayoutElement3 CreateCell(ValueRecord2 column, FilterSpec item)
    {
        var properties = new PropertyBag4();
        properties.Add(PropertyKey.ColumnWeight, column.GetWeight());
        LayoutElement3 cell = new CompositeNodeWriter(properties);
        var children = CreateItems(item, properties);
        cell.AddChildren(children);
        return cell;
    }

    private IEnumerable<LayoutElement3> CreateItems(FilterSpec item, PropertyBag4 properties)
    {
        // An empty grid slot still produces a cell, just with no children.
        if (item == null)
            return Array.Empty<LayoutElement3>();

        if (!string.IsNullOrWhiteSpace(item.GetLabel()))
            properties.Add(PropertyKey.Label, item.GetLabel());

        // Weights below 1 are left out, so 0.5 is dropped while 1 or 2.5 is recorded.
        if (item.GetWeight() >= 1)
            properties.Add(PropertyKey.Weight, item.GetWeight());

        var nodes = new List<ContainerNode2>();
        foreach (string text in item.GetItems())
        {
            var node = new ContainerNode2(properties);
            var part = new LayoutPart2(text, FootnoteStyle.Normal, properties, 0, 0f);
            node.MergeInto(part);
            nodes.Add(node);
        }

        return nodes;
    }
}
