/*
 * Decides how a start/end pair of portion trackers should be merged. The pair may lie in one
 * component, span adjacent rows of one table with no cell crossing those rows' edges, span rows
 * with such cells, or fit none of these. Dispatch turns SameComponent into ApplyMerge and
 * AdjacentRows into row indices for ApplyPartialMerge, and throws for the rest. The forward flag
 * changes the order of the checks. The ChangeCounter from the constructor is exposed to subclasses
 * through GetOwner.
 */
using System;
using System.Collections;
using Aspose.Slides;

internal abstract class CellMergeDispatcher {
    private readonly ChangeCounter changeCounter;
    protected abstract void ApplyMerge(PortionTracker start, PortionTracker end);
    protected abstract void ApplyPartialMerge(int firstRowIndex, int lastRowIndex, ITable table);
    protected CellMergeDispatcher(ChangeCounter changeCounter) {
        this.changeCounter = changeCounter;
    }
    /// <summary>
    /// Going backward, a shared component wins before any table test. Going forward, the table test
    /// runs first, so a forward pair inside one table whose row lookups succeed never yields
    /// SameComponent.
    /// </summary>
    internal static MergeResult Classify(PortionTracker start, PortionTracker end, bool forward) {
        if (!forward && SameComponent(start, end)) {
            return MergeResult.SameComponent;
        }
        ITable table = NodeLocator.GetTable(start);
        if (table != null && table == NodeLocator.GetTable(end)) {
            IRow firstRow = NodeLocator.GetRowOfCell(start);
            if (firstRow != null) {
                // The last row is looked up from end and the direction, not from end's own cell.
                IRow lastRow = NodeLocator.GetAdjacentRow(end, forward);
                if (lastRow != null) {
                    if (!HasSpanningCells(firstRow, lastRow, table)) {
                        return MergeResult.AdjacentRows;
                    }
                    return MergeResult.SpannedRows;
                }
            }
        }
        if (forward && SameComponent(start, end)) {
            return MergeResult.SameComponent;
        }
        return MergeResult.None;
    }
    private static bool SameComponent(PortionTracker start, PortionTracker end) {
        return start.GetComponent() == end.GetComponent();
    }
    /// <summary>
    /// A first-row cell whose FirstRowIndex is before that row started in a row above. A last-row
    /// cell reaching past lastIndex continues below. For example, with lastIndex 2, a cell at row 1
    /// with RowSpan 3 gives 1+3=4 &gt; 3, so the method returns true.
    /// </summary>
    private static bool HasSpanningCells(IRow firstRow, IRow lastRow, ITable table) {
        int firstIndex = TextIndexHelper.IndexOfRow(firstRow, table);
        int lastIndex = TextIndexHelper.IndexOfRow(lastRow, table);
        for (int i = 0; i < ((ICollection)firstRow).Count; i++) {
            if (firstRow[i].FirstRowIndex < firstIndex) {
                return true;
            }
        }
        for (int i = 0; i < ((ICollection)lastRow).Count; i++) {
            ICell cell = lastRow[i];
            if (cell.FirstRowIndex + cell.RowSpan > lastIndex + 1) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// SpannedRows and None both end in InvalidOperationException, so callers should only dispatch
    /// pairs that classify as SameComponent or AdjacentRows.
    /// </summary>
    protected void Dispatch(PortionTracker start, PortionTracker end, bool forward) {
        MergeResult result = Classify(start, end, forward);
        if (result == MergeResult.SameComponent) {
            ApplyMerge(start, end);
            return;
        }
        if (result == MergeResult.AdjacentRows) {
            MergeRows(start, end, forward);
            return;
        }
        throw new InvalidOperationException();
    }
    private void MergeRows(PortionTracker start, PortionTracker end, bool forward) {
        ITable table = NodeLocator.GetTable(start);
        IRow firstRow = NodeLocator.GetRowOfCell(start);
        IRow lastRow = NodeLocator.GetAdjacentRow(end, forward);
        int firstIndex = TextIndexHelper.IndexOfRow(firstRow, table);
        // When both ends share a row, the first index is reused instead of looking the row up
        // again.
        int lastIndex = firstRow == lastRow ? firstIndex : TextIndexHelper.IndexOfRow(lastRow, table);
        ApplyPartialMerge(firstIndex, lastIndex, table);
    }
    protected ChangeCounter GetOwner() {
        return changeCounter;
    }
}
