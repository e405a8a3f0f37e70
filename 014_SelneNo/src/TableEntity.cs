/*
 * Represents a table format object. The constructor tags its object type, registers columns for
 * group codes 90, 170, 91, 92, 62, 93, 171 and 94 under an empty name, and starts an empty cell
 * list. The style, cell handle and cells are plain fields set through accessors, separate from the
 * registered columns.
 */
using System.Collections.Generic;

/// <summary>
/// Table format object.
/// </summary>
[Tag]
internal sealed class TableEntity : EntityWithChildren
{
    private ContentFormatNode style;
    private CellMarginContainer cellHandle;
    private List<GridFormatRecord> cells;

    public TableEntity()
    {
        SetStyleRef(ObjectType.TABLEFORMAT);
        string name = string.Empty;
        // The columns returned here are discarded, so they are reachable only through what
        // registration records on this entity. Registration follows the order of these calls.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, this, name);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, name);
        // Cells start as an empty list, while style and cell handle stay null until set.
        cells = new List<GridFormatRecord>();
    }

    public ContentFormatNode GetStyle()
    {
        return style;
    }

    public void SetStyle(ContentFormatNode value)
    {
        style = value;
    }

    public CellMarginContainer GetCellHandle()
    {
        return cellHandle;
    }

    public void SetCellHandle(CellMarginContainer value)
    {
        cellHandle = value;
    }

    public List<GridFormatRecord> GetCells()
    {
        return cells;
    }

    public void SetCells(List<GridFormatRecord> value)
    {
        cells = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord116(this);
    }
}
