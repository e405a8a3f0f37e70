/*
 * Tracks the position inside possibly nested tables during a document walk and reports it through
 * abstract callbacks. A stack holds one TableContext per open table: EnterTable pushes one and
 * ExitTable pops it. The row, cell and paragraph methods move the top context's row and cell
 * cursors, and the cell cursor moves forward in EnterParagraph, not EnterCell. With autoSync on,
 * entering a row or cell whose table is not on top pushes a context for that table and seeks to
 * the row or cell.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Tables;

internal abstract class TableStateTracker2
{
    private readonly System.Collections.Generic.Stack<global::TableContext> tableStates;

    private readonly bool autoSync;

    protected abstract void OnTableStart(global::ZenbeMex.Tables.Table table);

    protected abstract void OnTableEnd(global::ZenbeMex.Tables.Table table, bool isOutermost);

    protected abstract void OnRowStart(global::ZenbeMex.Tables.Row row);

    protected abstract void OnRowEnd(global::ZenbeMex.Tables.Row row);

    protected abstract void OnCellStart();

    protected abstract void OnContentStart();

    protected TableStateTracker2(bool autoSync)
    {
        this.autoSync = autoSync;
        tableStates = new global::System.Collections.Generic.Stack<global::TableContext>();
    }

    internal void EnterTable(global::ZenbeMex.Tables.Table table)
    {
        PushTableState(table);
        CurrentTableState().MoveToFirstRow();
        OnTableStart(table);
    }

    internal void ExitTable(global::ZenbeMex.Tables.Table table)
    {
        // isOutermost is computed before the pop, so it is true only for the last open table.
        OnTableEnd(table, tableStates.Count == 1);
        tableStates.Pop();
    }

    internal void EnterRow(global::ZenbeMex.Tables.Row row)
    {
        if (NeedsRowSync(row))
        {
            SyncToRow(row);
        }

        OnRowStart(row);
        CurrentTableState().MoveToFirstCell();
        // Leading spanned cells get the cell and content callbacks and are skipped. The cursor
        // stops on the first cell that is not spanned, or past the end of the row.
        while (CurrentTableState().GetCurrentCell() != null && CurrentTableState().GetCurrentCell().IsSpanned())
        {
            OnCellStart();
            OnContentStart();
            CurrentTableState().MoveToNextCell();
        }
    }

    internal void ExitRow(global::ZenbeMex.Tables.Row row)
    {
        // Each cell still ahead of the cursor must be spanned. An unspanned one means no paragraph
        // moved past it, and the method throws.
        while (CurrentTableState().GetCurrentCell() != null)
        {
            if (!CurrentTableState().GetCurrentCell().IsSpanned())
            {
                throw new global::System.InvalidOperationException(StringTable.Get(1247789706));
            }

            OnCellStart();
            OnContentStart();
            CurrentTableState().MoveToNextCell();
        }

        OnRowEnd(row);
        CurrentTableState().MoveToNextRow();
    }

    internal void EnterCell(global::ZenbeMex.Tables.Cell cell)
    {
        if (NeedsCellSync(cell))
        {
            SyncToCell(cell);
        }

        OnCellStart();
    }

    internal void EnterParagraph()
    {
        OnContentStart();
        CurrentTableState().MoveToNextCell();
    }

    protected double GetColumnWidth(int index)
    {
        return PointConverter.ToPoints(CurrentTableState().GetColumnWidth(index));
    }

    private bool NeedsRowSync(global::ZenbeMex.Tables.Row row)
    {
        // A sync is needed only in autoSync mode, and only when no table is open or the open table
        // is not the row's parent, compared by reference.
        return autoSync && (!HasOpenTable() || !object.ReferenceEquals(CurrentTableState().GetTable(), row.ParentTable));
    }

    private void SyncToRow(global::ZenbeMex.Tables.Row row)
    {
        // This pushes a new context instead of replacing the top one, so the stack grows by one.
        // If the row is never found, the cursor ends past the last row.
        global::TableContext state = PushTableState(row.ParentTable);
        state.MoveToFirstRow();
        while (state.GetCurrentRow() != null && !object.ReferenceEquals(state.GetCurrentRow().GetRow(), row))
        {
            state.MoveToNextRow();
        }
    }

    private bool NeedsCellSync(global::ZenbeMex.Tables.Cell cell)
    {
        return autoSync && (!HasOpenTable() || !object.ReferenceEquals(CurrentTableState().GetTable(), cell.GetParentTable()));
    }

    private void SyncToCell(global::ZenbeMex.Tables.Cell cell)
    {
        SyncToRow(cell.ParentRow);
        CurrentTableState().MoveToFirstCell();
        while (CurrentTableState().GetCurrentCell() != null && !object.ReferenceEquals(CurrentTableState().GetCurrentCell().GetCell(), cell))
        {
            CurrentTableState().MoveToNextCell();
        }
    }

    private global::TableContext PushTableState(global::ZenbeMex.Tables.Table table)
    {
        global::TableContext state = new global::TableContext(table, (global::TableLayoutMode)1);
        tableStates.Push(state);
        return state;
    }

    internal bool HasOpenTable()
    {
        return tableStates.Count != 0;
    }

    protected global::TableContext CurrentTableState()
    {
        // Stack.Peek throws InvalidOperationException when no table is open. Without autoSync, row
        // and cell calls therefore need an enclosing EnterTable.
        return tableStates.Peek();
    }
}
