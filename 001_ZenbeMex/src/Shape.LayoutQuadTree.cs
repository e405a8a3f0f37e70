/*
 * Lays out a grid over the given bounds, keeping its row and column collections and a cell array
 * sized from them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class GridLayout : LayoutContext8
{
    private readonly IReadOnlyCollection<ScoredItem> rows;
    private readonly IReadOnlyCollection<ValueRecord2> columns;
    private readonly FilterSpec[,] cells;

    public GridLayout(RectangleF bounds, IReadOnlyCollection<ScoredItem> rows, IReadOnlyCollection<ValueRecord2> columns) : base(bounds)
    {
        this.rows = rows;
        this.columns = columns;
        // The array takes its size from the counts at construction, so 3 rows and 4 columns give
        // 12 null cells. GetCells hands out this same array for filling.
        this.cells = new FilterSpec[rows.Count, columns.Count];
    }

    public GridLayout(ParagraphBoundsGroup group) : base(group)
    {
        throw new InvalidOperationException(StringTable2.Lookup(-2077003377));
    }

    [SpecialName]
    public override LayoutElementKind Kind()
    {
        return LayoutElementKind.Grid;
    }

    public IReadOnlyCollection<ScoredItem> GetRows()
    {
        return this.rows;
    }

    public IReadOnlyCollection<ValueRecord2> GetColumns()
    {
        return this.columns;
    }

    public FilterSpec[,] GetCells()
    {
        return this.cells;
    }
}
