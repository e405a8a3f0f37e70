/*
 * Measures how far merged table cells reach, counting grid columns across a row and rows down a
 * column. Horizontal spans add up gridSpan values along NextCell. Vertical spans find the cell
 * starting at the same grid column in each following row, using SumPreviousCellWidths, LocateCell
 * and GetCellAt. Both span methods expect a cell that is unmerged or starts a merge, and throw
 * InvalidOperationException otherwise.
 */
using System;
using ZenbeMex.Tables;

/// <summary>
/// Performs calculations of merged cells in the Table Rows.
/// </summary>
internal static class TableCellMetrics {
    /// <summary>
    /// Calculates vertical span by the first merged cell
    /// </summary>
    internal static int GetVerticalSpan(Cell rootCell) {
        var span = 0;

        var combine = rootCell.getCellFormat().getMerge();
        switch (combine) {
            case CellMerge.None:
                span = 1;
                break;
            case CellMerge.First: {
                    var targetAbs = SumPreviousCellWidths(rootCell);

                    // Root cell already applies first span
                    var vertCell = rootCell.ParentRow;
                    // The loop counts the root row first, then one more for each following row
                    // whose cell at targetAbs continues the merge; rows below marked Previous,
                    // Previous, then None give 3.
                    do {
                        ++span;

                        vertCell = vertCell.NextRow;
                        if (vertCell == null) {
                            break;
                        }

                        rootCell = GetCellAt(vertCell, targetAbs);
                        // A row with no cell starting exactly at this column ends the span.
                        if (rootCell == null) {
                            break;
                        }
                    } while (rootCell.getCellFormat().getMerge() == CellMerge.Previous);

                    break;
                }

            default:
                throw new InvalidOperationException();
        }

        return span;
    }

    /// <summary>
    /// Calculates horizontal span of the cell
    /// </summary>
    internal static int GetHorizontalSpan(Cell cell) {
        var span = 0;

        var combine = cell.getCellFormat().getHMerge();
        switch (combine) {
            case CellMerge.None:
                span = cell.getCellFormat().getGridSpan();
                break;
            case CellMerge.First:
                // Example: grid spans 1, 2 and 1 marked First, Previous and None give 3.
                do {
                    var subSpan = cell.getCellFormat().getGridSpan();
                    span += subSpan;
                    cell = cell.NextCell;
                    if (cell == null) {
                        break;
                    }
                } while (cell.getCellFormat().getHMerge() == CellMerge.Previous);

                break;
            default:
                throw new InvalidOperationException();
        }

        return span;
    }

    internal static int SumPreviousCellWidths(Cell cell) {
        var previous = cell.PreviousCell;
        var colIndex = 0;

        while (previous != null) {
            // The result is the cell's starting grid column: preceding spans 1 and 2 put it at
            // column 3.
            colIndex += previous.getCellFormat().getGridSpan();
            previous = previous.PreviousCell;
        }

        return colIndex;
    }

    internal static CellHolder LocateCell(Row row, int column) {
        var cell = row.FirstCell;
        var currentColumn = 0;

        // Stops at the cell that covers column and reports that cell's start, which may be lower
        // than column; past the row's end the cell is null. Example: with spans 2 and 3, column 3
        // returns the second cell at start 2.
        while (currentColumn + cell.getCellFormat().getGridSpan() <= column) {
            currentColumn += cell.getCellFormat().getGridSpan();
            cell = cell.NextCell;
            if (cell == null) {
                break;
            }
        }

        return new CellHolder(cell, currentColumn);
    }

    internal static Cell GetCellAt(Row row, int column) {
        var cellColumn = LocateCell(row, column);
        // Returns a cell only when one starts exactly at column; with spans 2 and 3, column 3
        // falls inside the second cell and gives null.
        return cellColumn.GetColumn() != column ? null : cellColumn.GetCell();
    }
}
