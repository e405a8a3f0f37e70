/*
 * Walks the table cell by cell in a direction set by the context's cohz() state: 0 gives a step of
 * -1, 1 gives +1, and any other state calls ayfm. Each advance moves the current cell by the step,
 * then picks the cell in that row whose running width first reaches the starting cell's right
 * edge. If no cell matches and the row is one away from the root's cohy() row, the cursor jumps
 * once to the root's bjru() position and stops after that.
 */
using System;
using System.Diagnostics;

using ZenbeMex.Tables;

internal sealed class RowCellCursor : CellWalker
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int step;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double targetOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool jumped;

    internal RowCellCursor(CellContext o)
        : base(o)
    {
        switch (o.cohz())
        {
            case (CellState2)0:
                step = -1;
                break;
            case (CellState2)1:
                step = 1;
                break;
            default:
                CellWalker.ayfm();
                break;
        }
        // The right edge is fixed at construction, so every row is matched against the same
        // horizontal position.
        targetOffset = RowCellCursor.GetRightEdge(CurrentCell.bjro());
    }

    private static double GetRightEdge(Cell c)
    {
        double num = 0.0;
        Row parentRow = c.ParentRow;
        // Widths are summed from the first cell up to and including index fist(); for example,
        // widths 30, 40 and 50 with fist() = 1 give 70.
        for (int i = 0; i <= c.fist(); i++)
        {
            num += parentRow.Cells[i].CellFormat.Width;
        }
        return num;
    }

    protected override bool axau()
    {
        // After the jump, every later advance returns false, so the walk ends.
        if (jumped)
        {
            return false;
        }
        bool flag = CurrentCell.bjro(step);
        if (flag)
        {
            flag = this.MoveToMatchingCell();
            // The fallback is used only when the row index differs from the root's by exactly 1.
            if (!flag && Math.Abs(CurrentCell.bjrv() - DocumentRoot.cohy().bjrv()) == 1)
            {
                CurrentCell.bjrq(0);
                flag = CurrentCell.bjrn(DocumentRoot.cohy().bjru());
                jumped = true;
            }
        }
        return flag;
    }

    private bool MoveToMatchingCell()
    {
        CellCollection cells = DocumentRoot.cohy().bjro().fiss().Rows[CurrentCell.bjrv()].Cells;
        double num = 0.0;
        int i = 0;
        bool flag = false;
        while (i < cells.Count)
        {
            double num2 = num + cells[i].CellFormat.Width;
            // The 1E-13 tolerance absorbs floating-point rounding in the summed widths. For
            // example, with a target of 70 and widths 30 and 45, the running total goes 30 and
            // then 75, so index 1 is chosen.
            flag = num2 >= targetOffset - 1E-13;
            if (flag)
            {
                break;
            }
            num = num2;
            i++;
        }
        // If no cell reaches the target, the current cell is left unchanged and false is returned.
        if (flag)
        {
            base.CurrentCell = new CellSelection(cells[i]);
        }
        return flag;
    }
}
