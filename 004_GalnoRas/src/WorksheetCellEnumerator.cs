/*
 * Enumerates the non-empty cells of a worksheet in row-major order within its data bounds. Each
 * cell is yielded as a WorksheetCell carrying the sheet index, position, merged span and display
 * text. When options are given, only cells whose span overlaps one of the option ranges are
 * yielded. WorksheetCellEnumerable hands out a new enumerator on each GetEnumerator call, so every
 * enumeration starts from the first cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
internal sealed class WorksheetCellEnumerator : IEnumerator<WorksheetCell>, IDisposable, IEnumerator
{
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Aspose.Cells.Worksheet worksheet;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::GalnoRas.Parser.Options.WorksheetOptions options;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::GalnoRas.Parser.Data.WorksheetCell current;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int row;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int column;
        public WorksheetCellEnumerator(global::Aspose.Cells.Worksheet worksheet, global::GalnoRas.Parser.Options.WorksheetOptions options)
        {
            if (worksheet == null)
                throw new global::System.ArgumentNullException("worksheet");
            this.worksheet = worksheet;
            this.options = options;
            // A row and column of -1 mark the position before the first cell; Reset restores the
            // same state.
            current = null;
            row = -1;
            column = -1;
        }
        object IEnumerator.Current => (object)this.Current;
        public WorksheetCell Current
        {
            get
            {
                // Dispose clears worksheet, so reading Current afterwards throws
                // ObjectDisposedException.
                if (worksheet == null)
                    throw new ObjectDisposedException("WorksheetEnumerator");
                return current;
            }
        }
        public void Dispose()
        {
            worksheet = null;
            options = null;
        }
        public bool MoveNext()
        {
            while (true)
            {
                // Example: data rows 2–3 and columns 1–2 yield (2,1), (2,2), (3,1), (3,2), after
                // which the row test returns false.
                if (-1 == row)
                    row = worksheet.Cells.MinDataRow;
                // A MinDataRow that is still -1 is treated as a sheet with no data.
                if (-1 == row)
                    return false;
                if (-1 == column)
                    column = worksheet.Cells.MinDataColumn;
                else if (column < worksheet.Cells.MaxDataColumn)
                {
                    column++;
                }
                else
                {
                    // After the last cell, further calls keep returning false, because column
                    // stays at the maximum and row at the last data row.
                    if (row >= worksheet.Cells.MaxDataRow)
                        return false;
                    row++;
                    column = worksheet.Cells.MinDataColumn;
                }
                Cell cell = worksheet.Cells[row, column];
                Range mergedRange = cell.GetMergedRange();
                // A merged cell reports the whole merge's row and column counts; an unmerged cell
                // counts as 1 by 1.
                int num1 = mergedRange == null ? 1 : mergedRange.RowCount;
                int num2 = mergedRange == null ? 1 : mergedRange.ColumnCount;
                // A cell with empty display text is skipped, and the loop moves on without
                // returning.
                if (string.IsNullOrEmpty(cell.DisplayStringValue))
                    continue;
                if (!this.IsInRanges(row, column, num1, num2))
                    continue;
                current = new WorksheetCell(worksheet.Index, row, column, num1, num2, cell.DisplayStringValue);
                return true;
            }
        }
        private bool IsInRanges(int rowIndex, int columnIndex, int rowCount, int columnCount)
        {
            // Null options mean no filtering; options with an empty range list reject every cell.
            if (options == null)
                return true;
            foreach (WorksheetRange range in options.Ranges)
            {
                // Overlap test on both axes: a cell at row 5 spanning 2 rows covers rows 5–6, so a
                // range covering rows 6–8 matches it.
                if (rowIndex <= range.MaxRowIndex && rowIndex + rowCount - 1 >= range.MinRowIndex && (columnIndex <= range.MaxColumnIndex && columnIndex + columnCount - 1 >= range.MinColumnIndex))
                    return true;
            }
            return false;
        }
        public void Reset()
        {
            current = null;
            row = -1;
            column = -1;
        }
        public sealed class WorksheetCellEnumerable : IEnumerable<WorksheetCell>, IEnumerable
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private global::Aspose.Cells.Worksheet worksheet;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private global::GalnoRas.Parser.Options.WorksheetOptions options;
            public WorksheetCellEnumerable(global::Aspose.Cells.Worksheet worksheet, global::GalnoRas.Parser.Options.WorksheetOptions options)
            {
                if (worksheet == null)
                    throw new global::System.ArgumentNullException("worksheet");
                this.worksheet = worksheet;
                this.options = options;
            }
            public IEnumerator<WorksheetCell> GetEnumerator() => (IEnumerator<WorksheetCell>)new WorksheetCellEnumerator(worksheet, options);
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
}
