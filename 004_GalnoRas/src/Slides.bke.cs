using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents a cell of a table row.
/// </summary>
internal sealed partial class TableCellFormatter : ShapeWrapperBase, IComponentBinder
{
    //The cell attributes.
    private readonly TableCellAttributes attributes;

    //The owning row renderer.
    private readonly TableRowRenderer rowRenderer;

    //Collection of merged cells.
    private readonly System.Collections.Generic.List<Pair8<int, int>> mergedCells;

    //Column index of the cell.
    private int columnIndex;

    public TableCellFormatter(FillFormatContainer container, DocumentNode2 node, int column) : base(container, node)
    {
        mergedCells = new System.Collections.Generic.List<Pair8<int, int>>();

        // When the container is not a TableRowRenderer, rowRenderer stays null, and GetRowIndex,
        // ApplyToRow and RegisterWithRow all rely on it being set.
        var renderer = container as TableRowRenderer;
        if (renderer != null)
        {
            rowRenderer = renderer;
        }

        // When the node is not a TableCellAttributes, attributes is left null.
        var cellAttributes = node as TableCellAttributes;
        if (cellAttributes != null)
        {
            attributes = cellAttributes;
        }
            
        SetColumnIndex(column);
        Initialize();
    }

    /// <summary>
    /// Gets the column index of the cell.
    /// </summary>
    /// <returns>
    /// The column index of the cell.
    /// </returns>
    internal int GetColumnIndex()
    {
        return columnIndex;
    }
    
    private void SetColumnIndex(int column)
    {
        columnIndex = column;
    }

    /// <summary>
    /// Gets the row index of the cell.
    /// </summary>
    /// <returns>
    /// The row index taken from the owning row.
    /// </returns>
    internal int GetRowIndex()
    {
        return rowRenderer.GetRowIndex();
    }

    /// <summary>
    /// Applies the cell formatting to the given row component.
    /// </summary>
    public void Apply(Aspose.Slides.ISlideComponent component, Aspose.Slides.ITextFrame textFrame = null)
    {
        ElementNode4 element;

        // Set the cell's background.
        var cell = ((Aspose.Slides.ICellCollection)((Aspose.Slides.IRow)component))[GetColumnIndex()];
        // The fill is applied before the child check, so a cell with no child element still gets
        // its background.
        FillApplier.ApplyFill(cell.CellFormat.FillFormat, this);

        var firstChild = GetElement().FirstChildElement() as ElementNode4;
        // With no first child element there is no text to format, so only the fill is applied.
        if ((element = firstChild) == null)
        {
            return;
        }

        new TextFrameFormatter(this, element).Apply(cell, null);
    }

    /// <summary>
    /// Alter cell properties of a row.
    /// </summary>
    internal void ApplyToRow(Aspose.Slides.ISlideComponent component)
    {
        var table = ((Aspose.Slides.ICellCollection)((Aspose.Slides.IRow)component))[GetColumnIndex()].Table;

        // Only the First and Last styles touch the table. These flags belong to the whole table,
        // and any other style leaves them as they were.
        switch (rowRenderer.GetRowStyle())
        {
            case TextBlockContainer.RowStyle.First:
                table.FirstRow = true;
                break;
            case TextBlockContainer.RowStyle.Last:
                table.LastRow = true;
                break;
        }

        // Merge the cells
        for (var i = 0; i < mergedCells.Count; i++)
        {
            var pair = mergedCells[i];
            // The Aspose.Slides indexer takes column first and row second. This cell is one corner
            // of the merge, and the recorded pair gives the other corner as (beme, bemc).
            table.MergeCells(table[GetColumnIndex(), GetRowIndex()], table[pair.beme(), pair.bemc()], false);
        }             
    }

    /// <summary>
    /// Records this cell's column with the owning row renderer.
    /// </summary>
    internal void RegisterWithRow()
    {
        rowRenderer.RecordColumnWidth(this);
    }
}
