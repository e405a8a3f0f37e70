/*
 * Holds a worksheet together with a row and column position. Subclasses fill these through the
 * protected constructor, and internal code moves the position with the Get/Set methods. Clone
 * returns a new CellRelative with the same three values, and subclasses may override it.
 */
namespace Aspose.Cells.GridDesktop;

using Aspose.Cells.GridDesktop.Data;

public class CellRelative
{
    protected Worksheet _worksheet;
    protected int _row;
    protected int _col;

    protected CellRelative(Worksheet worksheet, int row, int col)
    {
        _worksheet = worksheet;
        _row = row;
        _col = col;
    }

    internal int GetRow()
    {
        return this._row;
    }

    internal void SetRow(int value)
    {
        _row = value;
    }

    internal int GetColumn()
    {
        return this._col;
    }

    internal void SetColumn(int value)
    {
        _col = value;
    }

    protected internal virtual Aspose.Cells.GridDesktop.CellRelative Clone()
    {
        return new CellRelative(_worksheet, _row, _col);
    }
}
