/*
 * Adds the row and column of a cell to key event data. The key value goes to the base
 * KeyEventArgs, while the row and column are fixed when the object is built and are read-only
 * afterwards.
 */
namespace Aspose.Cells.GridDesktop;

using System.Diagnostics;

using System.Windows.Forms;

/// <summary>
/// <para>Event data for key events raised on a cell. </para>
/// </summary>
public class CellKeyEventArgs : KeyEventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int row;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int column;

    internal CellKeyEventArgs(int row, int col, Keys e) : base(e)
    {
        this.row = row;
        this.column = col;
    }

    public int Row
    {
        get
        {
            return row;
        }
    }

    public int Column
    {
        get
        {
            return column;
        }
    }
}
