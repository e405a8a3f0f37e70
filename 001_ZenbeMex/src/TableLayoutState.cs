using System.Collections.Generic;
/// <summary>
/// Holds the cell grid and the row properties of a table layout.
/// </summary>
internal sealed class TableLayoutState
{
    /// <summary>
    /// Both lists stay null until a setter is called, so readers must check for null.
    /// </summary>
    private List<List<LayoutEntity2>> cellGrid;
    private List<TableRow> rowProperties;

    public TableLayoutState()
    {
    }

    internal List<List<LayoutEntity2>> GetCellGrid()
    {
        return this.cellGrid;
    }

    /// <summary>
    /// The list is stored by reference, so changes made by the caller show up here.
    /// </summary>
    internal void SetCellGrid(List<List<LayoutEntity2>> value)
    {
        this.cellGrid = value;
    }

    internal List<TableRow> GetRowProperties()
    {
        return this.rowProperties;
    }

    internal void SetRowProperties(List<TableRow> value)
    {
        this.rowProperties = value;
    }
}
