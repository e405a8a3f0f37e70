/*
 * Filters the rows of a worksheet list range against a criteria range, either in place or by
 * copying the matching rows elsewhere. ApplySelection builds a formula string, has the workbook
 * evaluate it through opz, and turns the returned offsets into absolute row numbers. It then walks
 * every data row below the header. In place, matching rows are unlocked and the others locked;
 * otherwise the header and each matching row are copied with CopyRow to consecutive target rows.
 * With uniqueOnly, AddIfUnique and RowsEqual drop any match whose cells repeat an earlier kept
 * match.
 */
using System.Text;
using System.Collections.Generic;

internal sealed class RangeApplier
{
    [Tracked]
    private readonly Worksheet2 worksheet;

    internal RangeApplier(Worksheet2 worksheet)
    {
        this.worksheet = worksheet;
    }

    public void ApplySelection(bool inPlace, string listRange, string criteria, string copyTo, bool uniqueOnly)
    {
        // The workbook's onw flag stays raised while the filter runs and is lowered at the end.
        this.worksheet.workbook.onw = true;
        StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187751471));
        stringBuilder.Append(listRange);
        stringBuilder.Append(',');
        // The formula takes the list range, its first cell and the criteria, closed by a
        // parenthesis. For listRange A1:C10 and criteria E1:E2, the text after the pooled prefix
        // is A1:C10,A1,E1:E2). A range with no colon is used whole as the first cell.
        int colon = listRange.IndexOf(':');
        stringBuilder.Append((colon == -1) ? listRange : listRange.Substring(0, colon));
        stringBuilder.Append(',');
        stringBuilder.Append(criteria);
        stringBuilder.Append(')');
        object result = this.worksheet.workbook.opz(stringBuilder.ToString());
        CellRange6 listArea = CellRange6.bhma(listRange);
        // Only a jagged object array result yields matches. Any other result leaves matchedRows
        // null, so no row matches.
        object[][] rows = result as object[][];
        int[] matchedRows = null;
        if (rows != null)
        {
            matchedRows = new int[rows[0].Length];
            for (int i = 0; i < matchedRows.Length; i++)
            {
                double offset = (double)rows[0][i];
                // Each offset is a double counted from the row after the header: with the list
                // starting at row 4, offset 0 maps to row 5.
                matchedRows[i] = (int)offset + listArea.bhlw + 1;
            }
        }
        List<Row> seenRows = null;
        if (uniqueOnly)
        {
            seenRows = new List<Row>();
        }
        int targetRow = -1;
        int firstColumn = -1;
        int lastColumn = -1;
        if (!inPlace)
        {
            if (copyTo == null)
            {
                // Without copyTo, the output starts right below the list, in the same columns.
                targetRow = listArea.bhlx + 1;
                firstColumn = listArea.bhly;
                lastColumn = listArea.bhlz;
            }
            else
            {
                CellRange6 target = CellRange6.bhma(copyTo);
                targetRow = target.bhlw;
                firstColumn = target.bhly;
                // The target keeps the list's width: list columns 2 to 4 copied to a target
                // starting at column 7 fill columns 7 to 9.
                lastColumn = firstColumn + listArea.bhlz - listArea.bhly;
            }
            // The header row is copied first, so the matches start one row lower.
            RangeApplier.CopyRow(this.worksheet, listArea.bhlw, targetRow, firstColumn, lastColumn);
            targetRow++;
        }
        int matchIndex = 0;
        for (int rowIndex = listArea.bhlw + 1; rowIndex <= listArea.bhlx; rowIndex++)
        {
            bool matched = false;
            // A single cursor walks matchedRows alongside the row loop, so the offsets must be in
            // ascending order. An entry lower than the current row is never matched, and it holds
            // back every later entry.
            if (matchedRows != null && matchIndex < matchedRows.Length && matchedRows[matchIndex] == rowIndex)
            {
                matched = true;
                matchIndex++;
            }
            // Uniqueness is checked only for matched rows, so only matches are kept for later
            // comparisons, over the list's own columns.
            if (matched & uniqueOnly && !this.AddIfUnique(seenRows, rowIndex, listArea.bhly, listArea.bhlz))
            {
                matched = false;
            }
            Row row = null;
            if (inPlace)
            {
                if (matched)
                {
                    // The lookup here can return null, which is checked before the row is
                    // unlocked.
                    row = this.worksheet.aify().bigi(rowIndex, true, false, false);
                    if (row != null && row.IsLocked())
                    {
                        row.SetLocked(false);
                    }
                }
                else
                {
                    row = this.worksheet.aify()[rowIndex];
                    row.SetLocked(true);
                }
            }
            else if (matched)
            {
                RangeApplier.CopyRow(this.worksheet, rowIndex, targetRow, firstColumn, lastColumn);
                targetRow++;
            }
        }
        this.worksheet.workbook.onw = false;
    }

    private static void CopyRow(Worksheet2 sheet, int sourceIndex, int targetIndex, int firstColumn, int lastColumn)
    {
        // A missing source row removes any existing target row, so the target ends up as empty as
        // the source.
        Row source = sheet.aify().bigi(sourceIndex, true, false, false);
        if (source == null)
        {
            Row existing = sheet.aify().bigi(targetIndex, true, false, false);
            if (existing != null)
            {
                existing.RemoveRow();
            }
            return;
        }
        Row target = sheet.aify()[targetIndex];
        for (int i = firstColumn; i <= lastColumn; i++)
        {
            CellEditor sourceCell = source.LoadCell(i, true, false);
            // A missing source cell empties the target cell instead of leaving an old value there.
            if (sourceCell == null)
            {
                CellEditor targetCell = target.LoadCell(i, true, false);
                if (targetCell != null)
                {
                    targetCell.SetEmpty();
                }
            }
            else
            {
                target[i].CopyFrom(sourceCell);
            }
        }
    }

    /// <summary>
    /// Returns false when the row equals any kept row; otherwise it keeps the row, even a null one
    /// for a missing row, and returns true. Each call compares against every kept row.
    /// </summary>
    private bool AddIfUnique(List<Row> seenRows, int rowIndex, int firstColumn, int lastColumn)
    {
        Row row = this.worksheet.aify().bigi(rowIndex, true, false, false);
        bool rowEmpty = row == null || row.IsEmpty();
        foreach (Row current in seenRows)
        {
            if (RangeApplier.RowsEqual(current, row, rowEmpty, firstColumn, lastColumn))
            {
                return false;
            }
        }
        seenRows.Add(row);
        return true;
    }

    private static bool RowsEqual(Row seen, Row row, bool rowEmpty, int firstColumn, int lastColumn)
    {
        // A missing or empty kept row equals the new row only when that row is empty too.
        if (seen == null || seen.IsEmpty())
        {
            return rowEmpty;
        }
        if (rowEmpty)
        {
            return false;
        }
        for (int i = firstColumn; i <= lastColumn; i++)
        {
            CellEditor cell = row.LoadCell(i, false, false);
            CellEditor seenCell = seen.LoadCell(i, false, false);
            bool cellEmpty = cell == null || cell.GetValueType() == CellKind3.Null;
            bool seenCellEmpty = seenCell == null || seenCell.GetValueType() == CellKind3.Null;
            // Empty cells match only empty cells, and non-empty cells must have the same value
            // type.
            if (seenCellEmpty)
            {
                if (!cellEmpty)
                {
                    return false;
                }
            }
            else
            {
                if (cellEmpty)
                {
                    return false;
                }
                if (seenCell.GetValueType() != cell.GetValueType())
                {
                    return false;
                }
                switch (seenCell.GetValueType())
                {
                    // Numbers and dates compare by exact double value, so a cell holding 0.1+0.2
                    // differs from one holding 0.3.
                    case CellKind3.Number:
                    case CellKind3.DateTime:
                        if (seenCell.GetDouble() != cell.GetDouble())
                        {
                            return false;
                        }
                        break;
                    case CellKind3.Boolean:
                        if (seenCell.GetBool() != cell.GetBool())
                        {
                            return false;
                        }
                        break;
                    // Every other type compares by displayed text, using ordinal, case-sensitive
                    // string equality.
                    default:
                        if (seenCell.GetDisplayText() != cell.GetDisplayText())
                        {
                            return false;
                        }
                        break;
                }
            }
        }
        return true;
    }
}
