/*
 * Computes with rectangular cell ranges held in CellRange6, whose StartRow, StartColumn, EndRow
 * and EndColumn are inclusive indices counted from zero. The methods fall into groups: growing a
 * range against a worksheet or by one cell per side, writing ranges as text with 1-based row
 * numbers, set operations such as containment, intersection, union, subtraction and merging inside
 * an ArrayList, and splitters that cut a range at an area where rows or columns are inserted or
 * deleted. CellRange6 is used as a value type, so methods change their own copies and return
 * results or add them to lists. A missing result comes back as null typed object.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Drawing.Drawing2D;
using System.Data.Common;

/// <summary>
/// Holds only static methods and no fields, so no call depends on an earlier one. The bounds
/// 1048575, 16383, 65535 and 255 recur as the limits the code compares against and clamps to.
/// </summary>
internal sealed class RangeOps
{
    /// <summary>
    /// Grows range downward and then rightward until it meets a cell that is null or empty, reading
    /// cells from sheet. Both loops set the new end before testing the cell, so the result takes in
    /// the first empty row and the first empty column as well. Trace: EndRow 4, EndColumn 2, row 5
    /// empty in column 2: EndRow becomes 5 and the row loop stops; the column loop then tests cells
    /// on row 4.
    /// </summary>
    internal static CellRange6 ExpandWhileValid(CellRange6 range, Worksheet2 sheet)
    {
        CellRange6 result = CellRange6.Clone(range);
        int row;
        int column;
        CellEditor belowCell;
        CellEditor rightCell;
        do
        {
            // Each pass looks one row past the current end, always in the original end column,
            // which the row loop never changes.
            row = result.EndRow + 1;
            int currentColumn = result.EndColumn;
            // Past the row cap the loop stops without touching EndRow, so the result never goes
            // beyond 1048575.
            if (row > 1048575)
            {
                row = 1048575;
                break;
            }
            // EndRow is moved before the cell test, which is why the first empty row ends up
            // inside the result.
            result.EndRow = row;
            // At exactly the cap the row is taken without reading a cell, since no further row can
            // be added.
            if (row == 1048575)
            {
                break;
            }
            // A null cell from GetCell ends the loop in the same way as an empty one.
            belowCell = sheet.GetCell(row, currentColumn, true);
        }
        while (belowCell != null && !belowCell.IsEmpty());
        do
        {
            // Cells to the right are read on EndRow - 1, the last row found filled when the row
            // loop ended on an empty cell, rather than on the empty row just added.
            int currentRow = result.EndRow - 1;
            column = result.EndColumn + 1;
            // Same cap handling as the row loop, with 16383 as the highest column.
            if (column > 16383)
            {
                column = 16383;
                break;
            }
            // As with rows, EndColumn advances before its cell is checked, so the first empty
            // column is included.
            result.EndColumn = column;
            if (column == 16383)
            {
                break;
            }
            rightCell = sheet.GetCell(currentRow, column, true);
        }
        while (rightCell != null && !rightCell.IsEmpty());
        return result;
    }
    /// <summary>
    /// Returns a copy of range pushed out by one cell on each side whose flag in fixedSides is
    /// false. The array is read at indices 0 to 3 for start row, start column, end row and end
    /// column, so a shorter array throws. Example: rows 3-5, columns 2-4 with flags false, true,
    /// false, true gives rows 2-6, columns 2-4.
    /// </summary>
    internal static CellRange6 AdjustBounds(CellRange6 range, bool[] fixedSides)
    {
        CellRange6 result = CellRange6.Clone(range);
        if (!fixedSides[0])
        {
            // Each side reads from range, not result, so the four adjustments do not affect one
            // another; a start already below zero keeps its value.
            result.StartRow = ((range.StartRow < 0) ? range.StartRow : (range.StartRow - 1));
        }
        if (!fixedSides[1])
        {
            result.StartColumn = ((range.StartColumn < 0) ? range.StartColumn : (range.StartColumn - 1));
        }
        if (!fixedSides[2])
        {
            // An end already above the cap keeps its value; otherwise it grows by one.
            result.EndRow = ((range.EndRow > 1048575) ? range.EndRow : (range.EndRow + 1));
        }
        if (!fixedSides[3])
        {
            result.EndColumn = ((range.EndColumn > 16383) ? range.EndColumn : (range.EndColumn + 1));
        }
        return result;
    }
    /// <summary>
    /// Writes range into builder as the text from DateConverter3.AppendColumnName for the start
    /// column followed by startRow + 1; a second reference after ':' is added only when the range
    /// covers more than one cell. Example: (0,0)-(0,0) writes one reference with row 1; (0,0)-(2,1)
    /// writes two references with rows 1 and 3.
    /// </summary>
    internal static void AppendRange(StringBuilder builder, int startRow, int startColumn, int endRow, int endColumn)
    {
        DateConverter3.AppendColumnName(builder, startColumn);
        // Rows are written 1-based: index 0 appears as 1.
        builder.Append(startRow + 1);
        // A single cell needs both start and end equal; differing in either row or column adds the
        // end part.
        if (startRow != endRow || startColumn != endColumn)
        {
            builder.Append(':');
            DateConverter3.AppendColumnName(builder, endColumn);
            builder.Append(endRow + 1);
        }
    }
    /// <summary>
    /// Builds the same text as AppendRange into a new StringBuilder and returns it as a string, so
    /// the two must be changed together to keep their output alike.
    /// </summary>
    internal static string FormatRange(int startRow, int startColumn, int endRow, int endColumn)
    {
        StringBuilder final = new StringBuilder();
        DateConverter3.AppendColumnName(final, startColumn);
        final.Append(startRow + 1);
        if (startRow != endRow || startColumn != endColumn)
        {
            final.Append(':');
            DateConverter3.AppendColumnName(final, endColumn);
            final.Append(endRow + 1);
        }
        return final.ToString();
    }
    /// <summary>
    /// Returns the text AppendRectangle writes for one rectangle, where maxRow and maxColumn are
    /// the highest indices used to spot whole rows or whole columns.
    /// </summary>
    internal static string FormatRangeList(int startRow, int startColumn, int endRow, int endColumn, int maxRow, int maxColumn)
    {
        StringBuilder final = new StringBuilder();
        AppendRectangle(final, startRow, startColumn, endRow, endColumn, maxRow, maxColumn);
        return final.ToString();
    }
    /// <summary>
    /// Chooses among three forms. When the rows run from 0 to maxRow, only the two column texts are
    /// written around ':'; when the columns run from 0 to maxColumn, only the two 1-based row
    /// numbers are written; otherwise the reference form of AppendRange is used. Example: rows 0 to
    /// maxRow over columns 1-1 writes the column text twice with ':' between.
    /// </summary>
    internal static void AppendRectangle(StringBuilder builder, int startRow, int startColumn, int endRow, int endColumn, int maxRow, int maxColumn)
    {
        // This test runs first, so a range covering every row and every column is written in the
        // column form.
        if (startRow == 0 && endRow == maxRow)
        {
            DateConverter3.AppendColumnName(builder, startColumn);
            builder.Append(':');
            DateConverter3.AppendColumnName(builder, endColumn);
        }
        else if (startColumn == 0 && endColumn == maxColumn)
        {
            // Whole-row form: rows 4 to 6 are written as 5:7, with no column text.
            builder.Append(startRow + 1);
            builder.Append(':');
            builder.Append(endRow + 1);
        }
        else
        {
            DateConverter3.AppendColumnName(builder, startColumn);
            builder.Append(startRow + 1);
            if (startRow != endRow || startColumn != endColumn)
            {
                builder.Append(':');
                DateConverter3.AppendColumnName(builder, endColumn);
                builder.Append(endRow + 1);
            }
        }
    }
    /// <summary>
    /// Inclusive on all four edges, so equal ranges count as within each other, and TryMerge's
    /// first test then keeps first.
    /// </summary>
    internal static bool IsWithin(CellRange6 outer, CellRange6 inner)
    {
        if (outer.StartRow <= inner.StartRow && outer.StartColumn <= inner.StartColumn && outer.EndRow >= inner.EndRow && outer.EndColumn >= inner.EndColumn)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Merges entries of ranges in place until no pass of MergeOverlapping removes anything. A
    /// single pass can grow an entry so that it now touches one already checked, so passes repeat;
    /// since each repeated pass must shorten the list, at most Count passes run. Null or a list
    /// under two entries is left alone.
    /// </summary>
    internal static void CoalesceList(ArrayList ranges)
    {
        if (ranges == null || ranges.Count < 2)
        {
            return;
        }
        int countBefore;
        int countAfter;
        do
        {
            // Equal counts before and after a pass mean the pass found nothing left to merge.
            countBefore = ranges.Count;
            MergeOverlapping(ranges);
            countAfter = ranges.Count;
        }
        while (countBefore != countAfter);
    }
    /// <summary>
    /// One pass over all pairs i &lt; j: each later entry that TryMerge can join into entry i is
    /// folded in and removed, and entry i keeps growing during its inner loop.
    /// </summary>
    internal static void MergeOverlapping(ArrayList ranges)
    {
        int count = ranges.Count;
        for (int i = 0; i < count; i++)
        {
            CellRange6 current = (CellRange6)ranges[i];
            // j starts after i, so each pair is tried once per pass and an entry is never merged
            // with itself.
            for (int j = i + 1; j < count; j++)
            {
                CellRange6 other = (CellRange6)ranges[j];
                bool merged = false;
                current = TryMerge(current, other, out merged);
                if (merged)
                {
                    // Writing current back is needed because the list holds boxed copies; the
                    // merged bounds would otherwise be lost.
                    ranges[i] = current;
                    ranges.RemoveAt(j);
                    // Removing j shifts later entries down one place, so j is stepped back to test
                    // the entry now at j, and count shrinks to match the list.
                    j--;
                    count--;
                }
            }
        }
    }
    /// <summary>
    /// Returns the merged range and sets merged when first and second can be joined into one
    /// rectangle with no extra cells: when one contains the other, when they share a column span
    /// and their rows overlap or touch, or when they share a row span and their columns overlap or
    /// touch. Otherwise first comes back unchanged and merged is false.
    /// </summary>
    internal static CellRange6 TryMerge(CellRange6 first, CellRange6 second, out bool merged)
    {
        merged = false;
        // Containment returns the larger range as it is.
        if (IsWithin(first, second))
        {
            merged = true;
            return first;
        }
        if (IsWithin(second, first))
        {
            merged = true;
            return second;
        }
        // Same columns: second starting at or above first joins when its end reaches
        // first.StartRow - 1. Example: first rows 5-8 and second rows 2-4 give rows 2-8.
        if (first.StartColumn == second.StartColumn && first.EndColumn == second.EndColumn)
        {
            if (second.StartRow <= first.StartRow)
            {
                if (second.EndRow >= first.StartRow - 1)
                {
                    first.StartRow = second.StartRow;
                    merged = true;
                }
                if (second.EndRow > first.EndRow)
                {
                    first.EndRow = second.EndRow;
                    merged = true;
                }
            }
            else if (second.StartRow <= first.EndRow + 1)
            {
                // Second starts below first.StartRow but no later than one past first.EndRow: rows
                // 5-8 with 9-12 give 5-12, the end taking the larger of the two.
                first.EndRow = ((second.EndRow > first.EndRow) ? second.EndRow : first.EndRow);
                merged = true;
            }
        }
        else if (first.StartRow == second.StartRow && first.EndRow == second.EndRow)
        {
            // Same rows: the column cases mirror the row cases above.
            if (second.StartColumn <= first.StartColumn)
            {
                if (second.EndColumn >= first.StartColumn - 1)
                {
                    first.StartColumn = second.StartColumn;
                    merged = true;
                }
                if (second.EndColumn > first.EndColumn)
                {
                    first.EndColumn = second.EndColumn;
                    merged = true;
                }
            }
            else if (second.StartColumn <= first.EndColumn + 1 && second.EndColumn >= first.EndColumn)
            {
                // Reached when second starts inside or right after first and ends at or beyond it,
                // so first.EndColumn takes second's end.
                first.EndColumn = second.EndColumn;
                merged = true;
            }
        }
        // Ranges differing in both spans are not joined, even if they overlap, since their union
        // would add cells found in neither.
        return first;
    }
    /// <summary>
    /// Adds range to ranges unless it can be absorbed into an existing entry, checking entries in
    /// order and stopping at the first that intersects it or sits directly beside it with a shared
    /// span. Returns true when absorbed, false when appended at the end. The list is not
    /// re-coalesced afterwards, so a grown entry may now touch another; CoalesceList can join
    /// those.
    /// </summary>
    internal static bool AddMerged(ArrayList ranges, CellRange6 range)
    {
        bool merged = false;
        for (int i = 0; i < ranges.Count; i++)
        {
            CellRange6 existing = (CellRange6)ranges[i];
            // Any intersection ends the scan with merged set, so range is then not appended; the
            // slot changes only when one contains the other, to the larger of the two.
            object overlap = Intersect(existing, range);
            if (overlap != null)
            {
                CellRange6 common = (CellRange6)overlap;
                if (EqualsRange(common, range))
                {
                    // range lies inside existing, so the entry stays as it was.
                    ranges[i] = existing;
                }
                else if (EqualsRange(common, existing))
                {
                    // existing lies inside range, so the larger range replaces it.
                    ranges[i] = range;
                }
                merged = true;
                break;
            }
            // Adjacency needs an identical row span and exact touching, overlap having been
            // handled above. Example: existing columns 2-4 and range columns 5-7 over the same
            // rows become columns 2-7.
            if (existing.StartRow == range.StartRow && existing.EndRow == range.EndRow)
            {
                if (range.StartColumn == existing.EndColumn + 1)
                {
                    existing.EndColumn = range.EndColumn;
                    // existing is an unboxed copy, so the widened bounds must be stored back into
                    // the list.
                    ranges[i] = existing;
                    merged = true;
                    break;
                }
                if (range.EndColumn == existing.StartColumn - 1)
                {
                    existing.StartColumn = range.StartColumn;
                    ranges[i] = existing;
                    merged = true;
                    break;
                }
            }
            else if (existing.StartColumn == range.StartColumn && existing.EndColumn == range.EndColumn)
            {
                // Same columns: range directly below existing extends EndRow; range directly above
                // extends StartRow.
                if (range.StartRow == existing.EndRow + 1)
                {
                    existing.EndRow = range.EndRow;
                    ranges[i] = existing;
                    merged = true;
                    break;
                }
                if (range.EndRow == existing.StartRow - 1)
                {
                    existing.StartRow = range.StartRow;
                    ranges[i] = existing;
                    merged = true;
                    break;
                }
            }
        }
        if (!merged)
        {
            // Nothing absorbed range, so it becomes the new last entry.
            ranges.Add(range);
        }
        return merged;
    }
    /// <summary>
    /// Takes the rows of range that fall in the block start to start + count - 1 and moves them so
    /// that row start lands on destination, keeping height and columns. Returns null when the block
    /// misses range. Example: rows 3-10, start 5, count 4, destination 20: clipped to rows 5-8,
    /// then placed at rows 20-23.
    /// </summary>
    internal static object TranslateSegment(CellRange6 range, int start, int count, int destination)
    {
        // ClipColumns compares start and count with range's rows and returns null when they do not
        // meet.
        object clipped = ClipColumns(range, start, count);
        if (clipped == null)
        {
            return null;
        }
        // Unboxing gives the clipped copy; from here range means only the part inside the block.
        range = (CellRange6)clipped;
        CellRange6 result = default(CellRange6);
        // The distance of the clipped start from start is kept: row 5 with start 5 maps to
        // destination itself.
        result.StartRow = destination + range.StartRow - start;
        result.StartColumn = range.StartColumn;
        // EndRow is the new start plus the old height minus one, so height is preserved.
        result.EndRow = range.EndRow - range.StartRow + result.StartRow;
        result.EndColumn = range.EndColumn;
        return result;
    }
    /// <summary>
    /// Adjusts the row bounds of range for offset rows inserted (positive) or removed (negative) at
    /// row index; removed reports whether nothing of range is left. With offset 0 the range comes
    /// back as passed and removed keeps the value the caller gave it.
    /// </summary>
    internal static CellRange6 ShiftHorizontal(CellRange6 range, int index, int offset, ref bool removed)
    {
        if (offset == 0)
        {
            return range;
        }
        // A negative offset removes rows index to index - offset - 1, and a range lying wholly in
        // those rows is dropped. Example: index 5, offset -3 removes rows 5-7, so a range of rows
        // 5-7 is removed.
        if (offset < 0 && range.StartRow >= index && index - offset - 1 >= range.EndRow)
        {
            removed = true;
            return range;
        }
        // Rows before index keep their number; a start at or after index moves by offset.
        if (range.StartRow >= index)
        {
            range.StartRow += offset;
            // A start inside the removed rows would land before index, so it is pulled to index,
            // the first row after the removed block.
            if (range.StartRow < index)
            {
                range.StartRow = index;
            }
            // An insertion that pushes the start past the cap drops the range.
            if (range.StartRow > 1048575)
            {
                removed = true;
                return range;
            }
        }
        // Example: rows 3-6, index 5, offset -3: start 3 stays, the end becomes 3, which is before
        // index, so it is set to 4 and rows 3-4 remain.
        if (range.EndRow >= index)
        {
            range.EndRow += offset;
            // An end pushed past the cap is cut back to it, keeping the part that still fits.
            if (range.EndRow > 1048575)
            {
                range.EndRow = 1048575;
            }
            else if (range.EndRow < index)
            {
                range.EndRow = index - 1;
            }
        }
        removed = false;
        return range;
    }
    /// <summary>
    /// Column counterpart of ShiftHorizontal with the same rules: columns at or after index move by
    /// offset, the block index to index - offset - 1 is removed when offset is negative, and 16383
    /// is the column cap.
    /// </summary>
    internal static CellRange6 ShiftVertical(CellRange6 range, int index, int offset, ref bool removed)
    {
        if (offset == 0)
        {
            return range;
        }
        // Example: index 2, offset -2 removes columns 2-3, so a range of columns 2-3 is dropped
        // while columns 1-5 become 1-3.
        if (offset < 0 && range.StartColumn >= index && index - offset - 1 >= range.EndColumn)
        {
            removed = true;
            return range;
        }
        if (range.StartColumn >= index)
        {
            range.StartColumn += offset;
            if (range.StartColumn < index)
            {
                range.StartColumn = index;
            }
            if (range.StartColumn > 16383)
            {
                removed = true;
                return range;
            }
        }
        // EndColumn > index - 1 is the same test as EndColumn >= index used for rows.
        if (range.EndColumn > index - 1)
        {
            range.EndColumn += offset;
            if (range.EndColumn > 16383)
            {
                range.EndColumn = 16383;
            }
            else if (range.EndColumn < index)
            {
                range.EndColumn = index - 1;
            }
        }
        removed = false;
        return range;
    }
    /// <summary>
    /// Fieldwise equality of all four bounds.
    /// </summary>
    internal static bool EqualsRange(CellRange6 first, CellRange6 second)
    {
        return first.StartRow == second.StartRow && first.StartColumn == second.StartColumn && first.EndRow == second.EndRow && first.EndColumn == second.EndColumn;
    }
    /// <summary>
    /// True when inner is wholly apart from outer or wholly inside it; false when the two partly
    /// overlap.
    /// </summary>
    internal static bool IsSeparatedOrCovered(CellRange6 outer, CellRange6 inner)
    {
        if (Intersect(outer, inner) == null)
        {
            return true;
        }
        // The last edge is tested in the return, so all four edges must hold for true.
        if (outer.StartRow <= inner.StartRow && outer.EndRow >= inner.EndRow && outer.StartColumn <= inner.StartColumn)
        {
            return outer.EndColumn >= inner.EndColumn;
        }
        return false;
    }
    /// <summary>
    /// Smallest range containing both, which may include cells in neither. Example: rows 0-1,
    /// columns 0-0 with rows 5-5, columns 3-3 gives rows 0-5, columns 0-3.
    /// </summary>
    internal static CellRange6 Union(CellRange6 first, CellRange6 second)
    {
        CellRange6 result = default(CellRange6);
        result.StartRow = ((first.StartRow < second.StartRow) ? first.StartRow : second.StartRow);
        result.StartColumn = ((first.StartColumn < second.StartColumn) ? first.StartColumn : second.StartColumn);
        result.EndRow = ((first.EndRow > second.EndRow) ? first.EndRow : second.EndRow);
        result.EndColumn = ((first.EndColumn > second.EndColumn) ? first.EndColumn : second.EndColumn);
        return result;
    }
    /// <summary>
    /// Cuts hole out of range and returns up to four pieces: a full-width top and bottom, then left
    /// and right strips limited to hole's rows, so the pieces do not overlap. They cover range
    /// minus hole exactly only when hole lies inside range, a precondition for callers. Example:
    /// range rows 0-9, columns 0-9 minus rows 3-5, columns 2-4 gives rows 0-2 and 6-9 across all
    /// columns, plus rows 3-5 at columns 0-1 and 5-9.
    /// </summary>
    internal static ArrayList Subtract(CellRange6 range, CellRange6 hole)
    {
        ArrayList result = new ArrayList();
        // Each piece is added only if its side has room, so a hole equal to range yields an empty
        // list.
        if (hole.StartRow > range.StartRow)
        {
            CellRange6 top = default(CellRange6);
            top.StartRow = range.StartRow;
            top.EndRow = hole.StartRow - 1;
            top.StartColumn = range.StartColumn;
            top.EndColumn = range.EndColumn;
            result.Add(top);
        }
        if (hole.EndRow < range.EndRow)
        {
            CellRange6 bottom = default(CellRange6);
            bottom.StartRow = hole.EndRow + 1;
            bottom.EndRow = range.EndRow;
            bottom.StartColumn = range.StartColumn;
            bottom.EndColumn = range.EndColumn;
            result.Add(bottom);
        }
        if (hole.StartColumn > range.StartColumn)
        {
            CellRange6 left = default(CellRange6);
            left.StartRow = hole.StartRow;
            left.EndRow = hole.EndRow;
            left.StartColumn = range.StartColumn;
            left.EndColumn = hole.StartColumn - 1;
            result.Add(left);
        }
        if (hole.EndColumn < range.EndColumn)
        {
            CellRange6 right = default(CellRange6);
            right.StartRow = hole.StartRow;
            right.EndRow = hole.EndRow;
            right.StartColumn = hole.EndColumn + 1;
            right.EndColumn = range.EndColumn;
            result.Add(right);
        }
        return result;
    }
    /// <summary>
    /// Overlap of the two ranges, boxed as object; null when either axis is empty, so callers test
    /// for null before unboxing. Example: rows 2-6 and rows 5-9 overlap in rows 5-6.
    /// </summary>
    internal static object Intersect(CellRange6 first, CellRange6 second)
    {
        // The later start and the earlier end bound the overlap; a start above the end means none.
        int startRow = (first.StartRow < second.StartRow) ? second.StartRow : first.StartRow;
        int endRow = (first.EndRow > second.EndRow) ? second.EndRow : first.EndRow;
        // Rows are checked first, so columns need no work when the rows already miss.
        if (startRow > endRow)
        {
            return null;
        }
        int startColumn = (first.StartColumn < second.StartColumn) ? second.StartColumn : first.StartColumn;
        int endColumn = (first.EndColumn > second.EndColumn) ? second.EndColumn : first.EndColumn;
        if (startColumn > endColumn)
        {
            return null;
        }
        CellRange6 result = default(CellRange6);
        result.StartRow = startRow;
        result.EndRow = endRow;
        result.StartColumn = startColumn;
        result.EndColumn = endColumn;
        return result;
    }
    /// <summary>
    /// Builds the bounding box of every entry in ranges and passes range to its Contains, so the
    /// test is against the box, not the individual entries. ranges must hold at least one entry,
    /// since ranges[0] on an empty ArrayList throws.
    /// </summary>
    internal static bool BoundsContain(ArrayList ranges, CellRange6 range)
    {
        CellRange6 current = (CellRange6)ranges[0];
        int i = 1;
        // The first entry seeds the four bounds; the loop widens them from index 1 on.
        CellRange6 first = current;
        int startRow = first.StartRow;
        int startColumn = first.StartColumn;
        int endRow = first.EndRow;
        int endColumn = first.EndColumn;
        while (i < ranges.Count)
        {
            current = (CellRange6)ranges[i];
            if (current.StartRow < startRow)
            {
                startRow = current.StartRow;
            }
            if (current.StartColumn < startColumn)
            {
                startColumn = current.StartColumn;
            }
            if (current.EndRow > endRow)
            {
                endRow = current.EndRow;
            }
            if (current.EndColumn > endColumn)
            {
                endColumn = current.EndColumn;
            }
            i++;
        }
        CellRange6 bounds = CellRange6.Create(startRow, startColumn, endRow, endColumn);
        return bounds.Contains(range);
    }
    /// <summary>
    /// Returns what remains of range's rows after removing the block start to start + count - 1,
    /// keeping range's columns; the remaining pieces keep their row numbers and are not moved up.
    /// Up to two pieces come back, and an empty list means the block covered every row. Example:
    /// rows 2-9 with start 4, count 3 removes rows 4-6 and gives rows 2-3 and 7-9.
    /// </summary>
    internal static ArrayList RemoveColumns(CellRange6 range, int start, int count)
    {
        ArrayList result = new ArrayList();
        int end = start + count - 1;
        CellRange6 piece = default(CellRange6);
        piece.StartColumn = range.StartColumn;
        piece.EndColumn = range.EndColumn;
        // Block starting above range: it misses range, cuts off its top, or, when end reaches
        // EndRow, removes it all, in which case no piece is added.
        if (start < range.StartRow)
        {
            if (end < range.StartRow)
            {
                result.Add(range);
            }
            else if (end < range.EndRow)
            {
                piece.StartRow = end + 1;
                piece.EndRow = range.EndRow;
                result.Add(piece);
            }
        }
        else if (start >= range.StartRow)
        {
            // A block starting below range leaves range whole.
            if (start > range.EndRow)
            {
                result.Add(range);
            }
            else
            {
                // No upper piece when the block begins exactly on StartRow.
                if (start != range.StartRow)
                {
                    piece.StartRow = range.StartRow;
                    piece.EndRow = start - 1;
                    result.Add(piece);
                }
                if (end < range.EndRow)
                {
                    // range is a local copy, so its StartRow can be reused for the lower piece.
                    range.StartRow = end + 1;
                    result.Add(range);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns the rows of range inside the block start to start + count - 1, with range's columns,
    /// or null when they do not meet. Example: rows 2-9 with start 0, count 5 gives rows 2-4; start
    /// 8, count 5 gives rows 8-9.
    /// </summary>
    internal static object ClipColumns(CellRange6 range, int start, int count)
    {
        int end = start + count - 1;
        CellRange6 result = default(CellRange6);
        result.StartColumn = range.StartColumn;
        result.EndColumn = range.EndColumn;
        // A block starting above range keeps range's start and takes the smaller of the two ends.
        if (start < range.StartRow)
        {
            if (end < range.StartRow)
            {
                return null;
            }
            if (end <= range.EndRow)
            {
                result.StartRow = range.StartRow;
                result.EndRow = end;
            }
            else
            {
                result.StartRow = range.StartRow;
                result.EndRow = range.EndRow;
            }
        }
        else if (start >= range.StartRow)
        {
            // A block starting inside range keeps the block's start; one starting past EndRow
            // misses.
            if (start > range.EndRow)
            {
                return null;
            }
            if (end <= range.EndRow)
            {
                result.StartRow = start;
                result.EndRow = end;
            }
            else
            {
                result.StartRow = start;
                result.EndRow = range.EndRow;
            }
        }
        return result;
    }
    /// <summary>
    /// Same clipping as ClipColumns applied to columns, keeping range's rows. Example: columns 3-8
    /// with start 6, count 10 gives columns 6-8.
    /// </summary>
    internal static object ClipRows(CellRange6 range, int start, int count)
    {
        int end = start + count - 1;
        CellRange6 result = default(CellRange6);
        result.StartRow = range.StartRow;
        result.EndRow = range.EndRow;
        if (start < range.StartColumn)
        {
            if (end < range.StartColumn)
            {
                return null;
            }
            if (end <= range.EndColumn)
            {
                result.StartColumn = range.StartColumn;
                result.EndColumn = end;
            }
            else
            {
                result.StartColumn = range.StartColumn;
                result.EndColumn = range.EndColumn;
            }
        }
        else if (start >= range.StartColumn)
        {
            if (start > range.EndColumn)
            {
                return null;
            }
            if (end <= range.EndColumn)
            {
                result.StartColumn = start;
                result.EndColumn = end;
            }
            else
            {
                result.StartColumn = start;
                result.EndColumn = range.EndColumn;
            }
        }
        return result;
    }
    /// <summary>
    /// Splits range for offset rows inserted at area.StartRow within area's columns: the part of
    /// range in those columns at or below area.StartRow moves down by offset, while parts in other
    /// columns or above area.StartRow stay. area.EndRow is not read, and no row cap is applied.
    /// changed is false, with an empty list, when the columns miss or area starts below range.
    /// </summary>
    internal static ArrayList ShiftOverlapColumns(CellRange6 area, int offset, CellRange6 range, out bool changed)
    {
        ArrayList result = new ArrayList();
        // area lying entirely below range, or beside it, leaves range untouched.
        if (area.StartColumn > range.EndColumn || area.EndColumn < range.StartColumn || area.StartRow > range.EndRow)
        {
            changed = false;
            return result;
        }
        // area starts at or left of range, so no columns of range lie before it.
        if (area.StartColumn <= range.StartColumn)
        {
            if (area.EndColumn >= range.EndColumn)
            {
                // area starts at or above range and spans all its columns: the whole range moves.
                // Example: rows 2-9, offset 3 gives rows 5-12.
                if (area.StartRow <= range.StartRow)
                {
                    range.StartRow += offset;
                    range.EndRow += offset;
                    result.Add(range);
                    changed = true;
                    return result;
                }
                // area starts inside range: rows above it stay and the rest moves. Example: rows
                // 2-9, area from row 5, offset 3 gives rows 2-4 and 8-12.
                CellRange6 above = default(CellRange6);
                above.StartColumn = range.StartColumn;
                above.EndColumn = range.EndColumn;
                above.StartRow = range.StartRow;
                above.EndRow = area.StartRow - 1;
                result.Add(above);
                CellRange6 shifted = default(CellRange6);
                shifted.StartColumn = range.StartColumn;
                shifted.EndColumn = range.EndColumn;
                shifted.StartRow = area.StartRow + offset;
                shifted.EndRow = range.EndRow + offset;
                result.Add(shifted);
                changed = true;
                return result;
            }
            else
            {
                // When area starts at or above the range, the covered columns move as one block.
                // Otherwise the rows above area.StartRow stay and the rest moves.
                if (area.StartRow <= range.StartRow)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartColumn = range.StartColumn;
                    shifted.EndColumn = area.EndColumn;
                    shifted.StartRow = range.StartRow + offset;
                    shifted.EndRow = range.EndRow + offset;
                    result.Add(shifted);
                }
                else
                {
                    CellRange6 above = default(CellRange6);
                    above.StartRow = range.StartRow;
                    above.EndRow = area.StartRow - 1;
                    above.StartColumn = range.StartColumn;
                    above.EndColumn = area.EndColumn;
                    result.Add(above);
                    CellRange6 below = default(CellRange6);
                    below.StartColumn = range.StartColumn;
                    below.EndColumn = area.EndColumn;
                    below.StartRow = area.StartRow + offset;
                    below.EndRow = range.EndRow + offset;
                    result.Add(below);
                }
                // Columns of range right of area are outside the insertion and keep their rows.
                CellRange6 trailing = default(CellRange6);
                trailing.StartRow = range.StartRow;
                trailing.EndRow = range.EndRow;
                trailing.StartColumn = area.EndColumn + 1;
                trailing.EndColumn = range.EndColumn;
                result.Add(trailing);
                changed = true;
                return result;
            }
        }
        else
        {
            // area begins right of range.StartColumn, so the columns before it stay at full
            // height.
            CellRange6 leading = default(CellRange6);
            leading.StartRow = range.StartRow;
            leading.EndRow = range.EndRow;
            leading.StartColumn = range.StartColumn;
            leading.EndColumn = area.StartColumn - 1;
            result.Add(leading);
            // area reaches past range's right edge, so no trailing piece is needed.
            if (area.EndColumn >= range.EndColumn)
            {
                if (area.StartRow <= range.StartRow)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartColumn = area.StartColumn;
                    shifted.EndColumn = range.EndColumn;
                    shifted.StartRow = range.StartRow + offset;
                    shifted.EndRow = range.EndRow + offset;
                    result.Add(shifted);
                }
                else
                {
                    CellRange6 above = default(CellRange6);
                    above.StartColumn = area.StartColumn;
                    above.EndColumn = range.EndColumn;
                    above.StartRow = range.StartRow;
                    above.EndRow = area.StartRow - 1;
                    result.Add(above);
                    CellRange6 below = default(CellRange6);
                    below.StartColumn = area.StartColumn;
                    below.EndColumn = range.EndColumn;
                    below.StartRow = area.StartRow + offset;
                    below.EndRow = range.EndRow + offset;
                    result.Add(below);
                }
                changed = true;
                return result;
            }
            // area lies strictly within range's columns: a trailing piece right of area stays, and
            // the middle columns are handled below.
            CellRange6 trailing = default(CellRange6);
            trailing.StartRow = range.StartRow;
            trailing.EndRow = range.EndRow;
            trailing.StartColumn = area.EndColumn + 1;
            trailing.EndColumn = range.EndColumn;
            result.Add(trailing);
            if (area.StartRow <= range.StartRow)
            {
                CellRange6 shifted = default(CellRange6);
                shifted.StartColumn = area.StartColumn;
                shifted.EndColumn = area.EndColumn;
                shifted.StartRow = range.StartRow + offset;
                shifted.EndRow = range.EndRow + offset;
                result.Add(shifted);
            }
            else
            {
                CellRange6 above = default(CellRange6);
                above.StartColumn = area.StartColumn;
                above.EndColumn = area.EndColumn;
                above.StartRow = range.StartRow;
                above.EndRow = area.StartRow - 1;
                result.Add(above);
                CellRange6 below = default(CellRange6);
                below.StartColumn = area.StartColumn;
                below.EndColumn = area.EndColumn;
                below.StartRow = area.StartRow + offset;
                below.EndRow = range.EndRow + offset;
                result.Add(below);
            }
            changed = true;
            return result;
        }
    }
    /// <summary>
    /// Variant of ShiftOverlapColumns with a row cap from largeGrid, 65535 when false and 1048575
    /// when true, that treats area starting inside range differently: the affected columns stay in
    /// place with EndRow grown by offset, so the range stretches over the inserted rows instead of
    /// splitting in two. Example: rows 2-9, area over all its columns from row 5, offset 3 gives
    /// rows 2-12. A range from row 0 to the cap is left alone with changed false.
    /// </summary>
    internal static ArrayList ShiftOverlapWithMode(bool largeGrid, CellRange6 area, int offset, CellRange6 range, out bool changed)
    {
        ArrayList result = new ArrayList();
        if (area.StartColumn > range.EndColumn || area.EndColumn < range.StartColumn || area.StartRow > range.EndRow)
        {
            changed = false;
            return result;
        }
        if (!largeGrid)
        {
            // A range from row 0 to the cap already covers all rows, so inserting rows does not
            // change it.
            if (range.StartRow == 0 && range.EndRow >= 65535)
            {
                changed = false;
                return result;
            }
            // area starts at or left of range, so no columns of range lie before it.
            if (area.StartColumn <= range.StartColumn)
            {
                if (area.EndColumn >= range.EndColumn)
                {
                    if (area.StartRow <= range.StartRow)
                    {
                        // The whole range moves; an end pushed past 65535 is cut back to it.
                        range.StartRow += offset;
                        range.EndRow += offset;
                        if (range.EndRow > 65535)
                        {
                            range.EndRow = 65535;
                        }
                        result.Add(range);
                        changed = true;
                        return result;
                    }
                    // area starts inside range: the range keeps its start and grows by offset.
                    range.EndRow += offset;
                    result.Add(range);
                    changed = true;
                    return result;
                }
                else
                {
                    // area covers only the left columns: that part moves or stretches, and the
                    // columns right of area stay as a trailing piece.
                    if (area.StartRow <= range.StartRow)
                    {
                        CellRange6 shifted = default(CellRange6);
                        shifted.StartColumn = range.StartColumn;
                        shifted.EndColumn = area.EndColumn;
                        shifted.StartRow = range.StartRow + offset;
                        shifted.EndRow = range.EndRow + offset;
                        result.Add(shifted);
                    }
                    else
                    {
                        CellRange6 extended = default(CellRange6);
                        extended.StartColumn = range.StartColumn;
                        extended.EndColumn = area.EndColumn;
                        extended.StartRow = range.StartRow;
                        extended.EndRow = range.EndRow + offset;
                        result.Add(extended);
                    }
                    CellRange6 trailing = default(CellRange6);
                    trailing.StartRow = range.StartRow;
                    trailing.EndRow = range.EndRow;
                    trailing.StartColumn = area.EndColumn + 1;
                    trailing.EndColumn = range.EndColumn;
                    result.Add(trailing);
                    changed = true;
                    return result;
                }
            }
            else
            {
                // area starts right of range.StartColumn, so the columns before it stay whole.
                CellRange6 leading = default(CellRange6);
                leading.StartRow = range.StartRow;
                leading.EndRow = range.EndRow;
                leading.StartColumn = range.StartColumn;
                leading.EndColumn = area.StartColumn - 1;
                result.Add(leading);
                if (area.EndColumn >= range.EndColumn)
                {
                    if (area.StartRow <= range.StartRow)
                    {
                        CellRange6 shifted = default(CellRange6);
                        shifted.StartColumn = area.StartColumn;
                        shifted.EndColumn = range.EndColumn;
                        shifted.StartRow = range.StartRow + offset;
                        shifted.EndRow = range.EndRow + offset;
                        result.Add(shifted);
                    }
                    else
                    {
                        CellRange6 extended = default(CellRange6);
                        extended.StartColumn = area.StartColumn;
                        extended.EndColumn = range.EndColumn;
                        extended.StartRow = range.StartRow;
                        extended.EndRow = range.EndRow + offset;
                        result.Add(extended);
                    }
                    changed = true;
                    return result;
                }
                // area lies strictly inside range's columns: the middle piece moves or stretches
                // and both outer pieces stay.
                if (area.StartRow <= range.StartRow)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartColumn = area.StartColumn;
                    shifted.EndColumn = area.EndColumn;
                    shifted.StartRow = range.StartRow + offset;
                    shifted.EndRow = range.EndRow + offset;
                    // The moved middle piece has its EndRow cut to 65535.
                    if (shifted.EndRow > 65535)
                    {
                        shifted.EndRow = 65535;
                    }
                    result.Add(shifted);
                }
                else
                {
                    CellRange6 extended = default(CellRange6);
                    extended.StartColumn = area.StartColumn;
                    extended.EndColumn = area.EndColumn;
                    extended.StartRow = range.StartRow;
                    extended.EndRow = range.EndRow + offset;
                    result.Add(extended);
                }
                CellRange6 trailing = default(CellRange6);
                trailing.StartRow = range.StartRow;
                trailing.EndRow = range.EndRow;
                trailing.StartColumn = area.EndColumn + 1;
                trailing.EndColumn = range.EndColumn;
                result.Add(trailing);
                changed = true;
                return result;
            }
        }
        else
        {
            // Large-grid branch: the same cases as above with 1048575 as the cap.
            if (range.StartRow == 0 && range.EndRow >= 1048575)
            {
                changed = false;
                return result;
            }
            if (area.StartColumn <= range.StartColumn)
            {
                if (area.EndColumn >= range.EndColumn)
                {
                    if (area.StartRow <= range.StartRow)
                    {
                        range.StartRow += offset;
                        range.EndRow += offset;
                        // Same clamp as the small-grid case, at 1048575.
                        if (range.EndRow > 1048575)
                        {
                            range.EndRow = 1048575;
                        }
                        result.Add(range);
                        changed = true;
                        return result;
                    }
                    range.EndRow += offset;
                    result.Add(range);
                    changed = true;
                    return result;
                }
                else
                {
                    if (area.StartRow <= range.StartRow)
                    {
                        CellRange6 shifted = default(CellRange6);
                        shifted.StartColumn = range.StartColumn;
                        shifted.EndColumn = area.EndColumn;
                        shifted.StartRow = range.StartRow + offset;
                        shifted.EndRow = range.EndRow + offset;
                        result.Add(shifted);
                    }
                    else
                    {
                        CellRange6 extended = default(CellRange6);
                        extended.StartColumn = range.StartColumn;
                        extended.EndColumn = area.EndColumn;
                        extended.StartRow = range.StartRow;
                        extended.EndRow = range.EndRow + offset;
                        result.Add(extended);
                    }
                    CellRange6 trailing = default(CellRange6);
                    trailing.StartRow = range.StartRow;
                    trailing.EndRow = range.EndRow;
                    trailing.StartColumn = area.EndColumn + 1;
                    trailing.EndColumn = range.EndColumn;
                    result.Add(trailing);
                    changed = true;
                    return result;
                }
            }
            else
            {
                CellRange6 leading = default(CellRange6);
                leading.StartRow = range.StartRow;
                leading.EndRow = range.EndRow;
                leading.StartColumn = range.StartColumn;
                leading.EndColumn = area.StartColumn - 1;
                result.Add(leading);
                if (area.EndColumn >= range.EndColumn)
                {
                    if (area.StartRow <= range.StartRow)
                    {
                        CellRange6 shifted = default(CellRange6);
                        shifted.StartColumn = area.StartColumn;
                        shifted.EndColumn = range.EndColumn;
                        shifted.StartRow = range.StartRow + offset;
                        shifted.EndRow = range.EndRow + offset;
                        result.Add(shifted);
                    }
                    else
                    {
                        CellRange6 extended = default(CellRange6);
                        extended.StartColumn = area.StartColumn;
                        extended.EndColumn = range.EndColumn;
                        extended.StartRow = range.StartRow;
                        extended.EndRow = range.EndRow + offset;
                        result.Add(extended);
                    }
                    changed = true;
                    return result;
                }
                if (area.StartRow <= range.StartRow)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartColumn = area.StartColumn;
                    shifted.EndColumn = area.EndColumn;
                    shifted.StartRow = range.StartRow + offset;
                    shifted.EndRow = range.EndRow + offset;
                    result.Add(shifted);
                }
                else
                {
                    CellRange6 extended = default(CellRange6);
                    extended.StartColumn = area.StartColumn;
                    extended.EndColumn = area.EndColumn;
                    extended.StartRow = range.StartRow;
                    extended.EndRow = range.EndRow + offset;
                    result.Add(extended);
                }
                CellRange6 trailing = default(CellRange6);
                trailing.StartRow = range.StartRow;
                trailing.EndRow = range.EndRow;
                trailing.StartColumn = area.EndColumn + 1;
                trailing.EndColumn = range.EndColumn;
                result.Add(trailing);
                changed = true;
                return result;
            }
        }
    }
    /// <summary>
    /// Runs ShiftOverlapSplit on every entry, appending pieces to kept and moved; neither list is
    /// cleared first, so results add to what the caller already holds.
    /// </summary>
    internal static void ShiftEachColumns(ArrayList ranges, bool largeGrid, CellRange6 area, int offset, ArrayList kept, ArrayList moved)
    {
        for (int i = 0; i < ranges.Count; i++)
        {
            ShiftOverlapSplit(largeGrid, area, offset, (CellRange6)ranges[i], kept, moved);
        }
    }
    /// <summary>
    /// Runs ShiftRowSegment on every entry in order, adding to kept and moved the same way.
    /// </summary>
    internal static void ShiftEachRows(ArrayList ranges, bool largeGrid, CellRange6 area, int count, ArrayList kept, ArrayList moved)
    {
        int i = 0;
        while (i < ranges.Count)
        {
            ShiftRowSegment(largeGrid, area, count, (CellRange6)ranges[i], kept, moved);
            i++;
        }
    }
    /// <summary>
    /// Same cases as ShiftOverlapWithMode for rows inserted from area.StartRow within area's
    /// columns, but the pieces are sorted instead of returned: pieces whose rows shift by offset go
    /// to moved, and pieces left in place or stretched go to kept. A range the area misses, or one
    /// spanning every row up to the cap chosen by largeGrid, goes to kept unchanged. No row cap is
    /// applied to shifted pieces.
    /// </summary>
    internal static void ShiftOverlapSplit(bool largeGrid, CellRange6 area, int offset, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartColumn > range.EndColumn || area.EndColumn < range.StartColumn || area.StartRow > range.EndRow)
        {
            kept.Add(range);
            return;
        }
        if (!largeGrid)
        {
            if (range.StartRow == 0 && range.EndRow >= 65535)
            {
                kept.Add(range);
                return;
            }
        }
        else if (range.StartRow == 0 && range.EndRow >= 1048575)
        {
            kept.Add(range);
            return;
        }
        // area starts at or left of range.StartColumn, so no leading piece is needed.
        if (area.StartColumn <= range.StartColumn)
        {
            if (area.EndColumn >= range.EndColumn)
            {
                // The whole range is covered from its start: every row moves by offset.
                if (area.StartRow <= range.StartRow)
                {
                    range.StartRow += offset;
                    range.EndRow += offset;
                    moved.Add(range);
                    return;
                }
                // area starts inside range: the range stays and stretches, so it is kept, not
                // moved. Example: rows 2-9, offset 3 gives rows 2-12.
                range.EndRow += offset;
                kept.Add(range);
                return;
            }
            else
            {
                if (area.StartRow <= range.StartRow)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartColumn = range.StartColumn;
                    shifted.EndColumn = area.EndColumn;
                    shifted.StartRow = range.StartRow + offset;
                    shifted.EndRow = range.EndRow + offset;
                    moved.Add(shifted);
                }
                else
                {
                    CellRange6 extended = default(CellRange6);
                    extended.StartColumn = range.StartColumn;
                    extended.EndColumn = area.EndColumn;
                    extended.StartRow = range.StartRow;
                    extended.EndRow = range.EndRow + offset;
                    kept.Add(extended);
                }
                // Columns right of area are untouched and kept.
                CellRange6 trailing = default(CellRange6);
                trailing.StartRow = range.StartRow;
                trailing.EndRow = range.EndRow;
                trailing.StartColumn = area.EndColumn + 1;
                trailing.EndColumn = range.EndColumn;
                kept.Add(trailing);
                return;
            }
        }
        // area starts right of range.StartColumn; the columns before it are kept whole.
        CellRange6 leading = default(CellRange6);
        leading.StartRow = range.StartRow;
        leading.EndRow = range.EndRow;
        leading.StartColumn = range.StartColumn;
        leading.EndColumn = area.StartColumn - 1;
        kept.Add(leading);
        if (area.EndColumn >= range.EndColumn)
        {
            if (area.StartRow <= range.StartRow)
            {
                CellRange6 shifted = default(CellRange6);
                shifted.StartColumn = area.StartColumn;
                shifted.EndColumn = range.EndColumn;
                shifted.StartRow = range.StartRow + offset;
                shifted.EndRow = range.EndRow + offset;
                moved.Add(shifted);
                return;
            }
            else
            {
                CellRange6 extended = default(CellRange6);
                extended.StartColumn = area.StartColumn;
                extended.EndColumn = range.EndColumn;
                extended.StartRow = range.StartRow;
                extended.EndRow = range.EndRow + offset;
                kept.Add(extended);
                return;
            }
        }
        else
        {
            // area lies strictly inside range's columns: the middle piece is moved or stretched
            // and the columns right of area are kept.
            if (area.StartRow <= range.StartRow)
            {
                CellRange6 shifted = default(CellRange6);
                shifted.StartColumn = area.StartColumn;
                shifted.EndColumn = area.EndColumn;
                shifted.StartRow = range.StartRow + offset;
                shifted.EndRow = range.EndRow + offset;
                moved.Add(shifted);
            }
            else
            {
                CellRange6 extended = default(CellRange6);
                extended.StartColumn = area.StartColumn;
                extended.EndColumn = area.EndColumn;
                extended.StartRow = range.StartRow;
                extended.EndRow = range.EndRow + offset;
                kept.Add(extended);
            }
            CellRange6 trailing = default(CellRange6);
            trailing.StartRow = range.StartRow;
            trailing.EndRow = range.EndRow;
            trailing.StartColumn = area.EndColumn + 1;
            trailing.EndColumn = range.EndColumn;
            kept.Add(trailing);
            return;
        }
    }
    /// <summary>
    /// Adjusts range, which lies within area's columns and reaches area.StartRow or below, for the
    /// removal of count rows from area.StartRow to area.EndRow, adding what is left to moved. A
    /// range wholly inside the removed rows adds nothing. Example: rows 10-20 with rows 12-14
    /// removed, count 3, give rows 10-17; with rows 5-12 removed, count 8, the part from row 13 on
    /// becomes rows 5-12.
    /// </summary>
    internal static void ShiftSegmentDeleted(bool largeGrid, CellRange6 area, int count, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartRow <= range.StartRow)
        {
            // Removed rows all above range: the whole range moves up by count.
            if (area.EndRow < range.StartRow)
            {
                range.StartRow -= count;
                range.EndRow -= count;
                moved.Add(range);
                return;
            }
            // Removed rows cover the top of range: the rest below area.EndRow moves up by count;
            // if they reach EndRow too, nothing is added.
            if (area.EndRow < range.EndRow)
            {
                CellRange6 rest = CellRange6.Create(area.EndRow + 1, range.StartColumn, range.EndRow, range.EndColumn);
                rest.StartRow -= count;
                rest.EndRow -= count;
                moved.Add(rest);
                return;
            }
        }
        else
        {
            // Removed rows start inside range and end before it does: the range keeps its start
            // and loses count rows from its end.
            if (area.EndRow < range.EndRow)
            {
                range.EndRow -= count;
                moved.Add(range);
                return;
            }
            // Removed rows run past range's end: the range is cut just above area.StartRow.
            range.EndRow = area.StartRow - 1;
            moved.Add(range);
        }
    }
    /// <summary>
    /// Single-result form of the removal in ShiftSegmentDeleted: returns the adjusted range, null
    /// when the removed rows cover it fully, and range unchanged when area starts after range ends.
    /// Columns are not compared.
    /// </summary>
    internal static object ShrinkSegment(CellRange6 area, int count, CellRange6 range)
    {
        if (area.StartRow <= range.StartRow)
        {
            if (area.EndRow < range.StartRow)
            {
                range.StartRow -= count;
                range.EndRow -= count;
            }
            else
            {
                if (area.EndRow >= range.EndRow)
                {
                    return null;
                }
                // Example: rows 4-9 with rows 2-6 removed, count 5: rows 7-9 remain and become
                // rows 2-4.
                CellRange6 rest = CellRange6.Create(area.EndRow + 1, range.StartColumn, range.EndRow, range.EndColumn);
                rest.StartRow -= count;
                rest.EndRow -= count;
                return rest;
            }
        }
        else if (area.StartRow <= range.EndRow)
        {
            if (area.EndRow < range.EndRow)
            {
                range.EndRow -= count;
            }
            else
            {
                // Removed rows reach past the end, so the range stops just above area.StartRow.
                range.EndRow = area.StartRow - 1;
            }
        }
        return range;
    }
    /// <summary>
    /// Handles row removal over area for one range: a range the area misses, lying above it, or
    /// spanning every row up to the cap chosen by largeGrid goes to kept unchanged. Otherwise the
    /// range is cut at area's column edges; columns outside area go to kept as they are, and the
    /// columns inside go through ShiftSegmentDeleted, which puts the result in moved.
    /// </summary>
    internal static void ShiftRowSegment(bool largeGrid, CellRange6 area, int count, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartColumn > range.EndColumn || area.EndColumn < range.StartColumn || area.StartRow > range.EndRow)
        {
            kept.Add(range);
            return;
        }
        if (!largeGrid)
        {
            if (range.StartRow == 0 && range.EndRow >= 65535)
            {
                kept.Add(range);
                return;
            }
        }
        else if (range.StartRow == 0 && range.EndRow >= 1048575)
        {
            kept.Add(range);
            return;
        }
        if (area.StartColumn <= range.StartColumn)
        {
            if (area.EndColumn >= range.EndColumn)
            {
                ShiftSegmentDeleted(largeGrid, area, count, range, kept, moved);
                return;
            }
            // area covers only the left columns: those columns are shifted and the columns right
            // of area stay in kept.
            CellRange6 covered = CellRange6.Create(range.StartRow, range.StartColumn, range.EndRow, area.EndColumn);
            ShiftSegmentDeleted(largeGrid, area, count, covered, kept, moved);
            CellRange6 trailing = CellRange6.Create(range.StartRow, area.EndColumn + 1, range.EndRow, range.EndColumn);
            kept.Add(trailing);
            return;
        }
        else
        {
            // area starts right of range.StartColumn; the columns before it are kept.
            CellRange6 leading = CellRange6.Create(range.StartRow, range.StartColumn, range.EndRow, area.StartColumn - 1);
            kept.Add(leading);
            CellRange6 rest = CellRange6.Create(range.StartRow, area.StartColumn, range.EndRow, range.EndColumn);
            if (area.EndColumn >= range.EndColumn)
            {
                ShiftSegmentDeleted(largeGrid, area, count, rest, kept, moved);
                return;
            }
            CellRange6 covered = CellRange6.Create(range.StartRow, area.StartColumn, range.EndRow, area.EndColumn);
            ShiftSegmentDeleted(largeGrid, area, count, covered, kept, moved);
            // rest is reused as the piece right of area once the middle columns have been handled.
            rest.StartColumn = area.EndColumn + 1;
            kept.Add(rest);
            return;
        }
    }
    /// <summary>
    /// Splits range along area's rows into the part inside them and the parts above and below, each
    /// with range's full columns; nothing moves. changed is false with an empty list when area
    /// misses range's rows, starts right of range, or covers every row of range. Example: rows 0-9
    /// with area rows 3-5 gives rows 0-2, 3-5 and 6-9.
    /// </summary>
    internal static ArrayList SubtractColumns(CellRange6 area, CellRange6 range, out bool changed)
    {
        ArrayList result = new ArrayList();
        if (area.StartRow > range.EndRow || area.EndRow < range.StartRow || area.StartColumn > range.EndColumn)
        {
            changed = false;
            return result;
        }
        // area starts at or above range, so the first piece is the rows inside area.
        if (area.StartRow <= range.StartRow)
        {
            // area covers all rows of range, so there is nothing to split.
            if (area.EndRow >= range.EndRow)
            {
                changed = false;
                return result;
            }
            CellRange6 inside = default(CellRange6);
            inside.StartRow = range.StartRow;
            inside.EndRow = area.EndRow;
            inside.StartColumn = range.StartColumn;
            inside.EndColumn = range.EndColumn;
            result.Add(inside);
            CellRange6 after = default(CellRange6);
            after.StartRow = area.EndRow + 1;
            after.EndRow = range.EndRow;
            after.StartColumn = range.StartColumn;
            after.EndColumn = range.EndColumn;
            result.Add(after);
            changed = true;
            return result;
        }
        else
        {
            CellRange6 before = default(CellRange6);
            before.StartColumn = range.StartColumn;
            before.EndColumn = range.EndColumn;
            before.StartRow = range.StartRow;
            before.EndRow = area.StartRow - 1;
            result.Add(before);
            // area runs to or past range's end, giving only two pieces: above area and from
            // area.StartRow down.
            if (area.EndRow >= range.EndRow)
            {
                CellRange6 tail = default(CellRange6);
                tail.StartRow = area.StartRow;
                tail.EndRow = range.EndRow;
                tail.StartColumn = range.StartColumn;
                tail.EndColumn = range.EndColumn;
                result.Add(tail);
                changed = true;
                return result;
            }
            CellRange6 inside = default(CellRange6);
            inside.StartRow = area.StartRow;
            inside.EndRow = area.EndRow;
            inside.StartColumn = range.StartColumn;
            inside.EndColumn = range.EndColumn;
            result.Add(inside);
            CellRange6 after = default(CellRange6);
            after.StartColumn = range.StartColumn;
            after.EndColumn = range.EndColumn;
            after.StartRow = area.EndRow + 1;
            after.EndRow = range.EndRow;
            result.Add(after);
            changed = true;
            return result;
        }
    }
    /// <summary>
    /// Column counterpart of SubtractColumns, cutting range along area's columns into pieces with
    /// range's rows. When area covers every column of range the result is an empty list with
    /// changed set to true, where SubtractColumns reports false for the matching case.
    /// </summary>
    internal static ArrayList SubtractRows(CellRange6 area, CellRange6 range, out bool changed)
    {
        ArrayList result = new ArrayList();
        // Misses when area's columns lie beside range or area starts below it.
        if (area.StartColumn > range.EndColumn || area.EndColumn < range.StartColumn || area.StartRow > range.EndRow)
        {
            changed = false;
            return result;
        }
        // area starts at or left of range, so the first piece is the columns inside area.
        if (area.StartColumn <= range.StartColumn)
        {
            if (area.EndColumn >= range.EndColumn)
            {
                changed = true;
                return result;
            }
            // Example: range columns 0-9 with area columns 0-3 gives columns 0-3 and 4-9.
            CellRange6 inside = default(CellRange6);
            inside.StartColumn = range.StartColumn;
            inside.EndColumn = area.EndColumn;
            inside.StartRow = range.StartRow;
            inside.EndRow = range.EndRow;
            result.Add(inside);
            CellRange6 after = default(CellRange6);
            after.StartRow = range.StartRow;
            after.EndRow = range.EndRow;
            after.StartColumn = area.EndColumn + 1;
            after.EndColumn = range.EndColumn;
            result.Add(after);
            changed = true;
            return result;
        }
        else
        {
            CellRange6 before = default(CellRange6);
            before.StartRow = range.StartRow;
            before.EndRow = range.EndRow;
            before.StartColumn = range.StartColumn;
            before.EndColumn = area.StartColumn - 1;
            result.Add(before);
            if (area.EndColumn >= range.EndColumn)
            {
                CellRange6 tail = default(CellRange6);
                tail.StartColumn = area.StartColumn;
                tail.EndColumn = range.EndColumn;
                tail.StartRow = range.StartRow;
                tail.EndRow = range.EndRow;
                result.Add(tail);
                changed = true;
                return result;
            }
            CellRange6 inside = default(CellRange6);
            inside.StartColumn = area.StartColumn;
            inside.EndColumn = area.EndColumn;
            inside.StartRow = range.StartRow;
            inside.EndRow = range.EndRow;
            result.Add(inside);
            CellRange6 after = default(CellRange6);
            after.StartRow = range.StartRow;
            after.EndRow = range.EndRow;
            after.StartColumn = area.EndColumn + 1;
            after.EndColumn = range.EndColumn;
            result.Add(after);
            changed = true;
            return result;
        }
    }
    /// <summary>
    /// Splits range for offset columns inserted at area.StartColumn within area's rows: the part of
    /// range in those rows from area.StartColumn rightward moves right by offset, while rows
    /// outside area and columns before area.StartColumn stay. Unlike the row versions, a range that
    /// area misses comes back in the list on its own with changed false, so every path returns at
    /// least one piece.
    /// </summary>
    internal static ArrayList ShiftColumnRemainder(CellRange6 area, int offset, CellRange6 range, out bool changed)
    {
        ArrayList result = new ArrayList();
        if (area.StartRow > range.EndRow || area.EndRow < range.StartRow || area.StartColumn > range.EndColumn)
        {
            result.Add(range);
            changed = false;
            return result;
        }
        // area starts at or above range, so no rows above it need keeping.
        if (area.StartRow <= range.StartRow)
        {
            if (area.EndRow >= range.EndRow)
            {
                // Whole height covered and area at or left of range: the whole range moves.
                // Example: columns 2-6, offset 2 gives columns 4-8.
                if (area.StartColumn <= range.StartColumn)
                {
                    range.StartColumn += offset;
                    range.EndColumn += offset;
                    result.Add(range);
                    changed = true;
                    return result;
                }
                // area starts inside range: columns before it stay and the rest moves. Example:
                // columns 2-6, area from column 4, offset 2 gives columns 2-3 and 6-8.
                CellRange6 leading = default(CellRange6);
                leading.StartRow = range.StartRow;
                leading.EndRow = range.EndRow;
                leading.StartColumn = range.StartColumn;
                leading.EndColumn = area.StartColumn - 1;
                result.Add(leading);
                CellRange6 shifted = default(CellRange6);
                shifted.StartRow = range.StartRow;
                shifted.EndRow = range.EndRow;
                shifted.StartColumn = area.StartColumn + offset;
                shifted.EndColumn = range.EndColumn + offset;
                result.Add(shifted);
                changed = true;
                return result;
            }
            else
            {
                // area covers only the top rows of range: those rows move and the rows below stay.
                if (area.StartColumn <= range.StartColumn)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartRow = range.StartRow;
                    shifted.EndRow = area.EndRow;
                    shifted.StartColumn = range.StartColumn + offset;
                    shifted.EndColumn = range.EndColumn + offset;
                    result.Add(shifted);
                    CellRange6 below = default(CellRange6);
                    below.StartRow = area.EndRow + 1;
                    below.EndRow = range.EndRow;
                    below.StartColumn = range.StartColumn;
                    below.EndColumn = range.EndColumn;
                    result.Add(below);
                    changed = true;
                    return result;
                }
                CellRange6 leading = default(CellRange6);
                leading.StartRow = range.StartRow;
                leading.EndRow = area.EndRow;
                leading.StartColumn = range.StartColumn;
                leading.EndColumn = area.StartColumn - 1;
                result.Add(leading);
                CellRange6 moved = default(CellRange6);
                moved.StartRow = range.StartRow;
                moved.EndRow = area.EndRow;
                moved.StartColumn = area.StartColumn + offset;
                moved.EndColumn = range.EndColumn + offset;
                result.Add(moved);
                CellRange6 rest = default(CellRange6);
                rest.StartRow = area.EndRow + 1;
                rest.EndRow = range.EndRow;
                rest.StartColumn = range.StartColumn;
                rest.EndColumn = range.EndColumn;
                result.Add(rest);
                changed = true;
                return result;
            }
        }
        else
        {
            // area starts below range.StartRow, so the rows above it stay at full width.
            CellRange6 above = default(CellRange6);
            above.StartColumn = range.StartColumn;
            above.EndColumn = range.EndColumn;
            above.StartRow = range.StartRow;
            above.EndRow = area.StartRow - 1;
            result.Add(above);
            if (area.EndRow >= range.EndRow)
            {
                if (area.StartColumn <= range.StartColumn)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartRow = area.StartRow;
                    shifted.EndRow = range.EndRow;
                    shifted.StartColumn = range.StartColumn + offset;
                    shifted.EndColumn = range.EndColumn + offset;
                    result.Add(shifted);
                }
                else
                {
                    CellRange6 leading = default(CellRange6);
                    leading.StartRow = area.StartRow;
                    leading.EndRow = range.EndRow;
                    leading.StartColumn = range.StartColumn;
                    leading.EndColumn = area.StartColumn - 1;
                    result.Add(leading);
                    CellRange6 moved = default(CellRange6);
                    moved.StartRow = area.StartRow;
                    moved.EndRow = range.EndRow;
                    moved.StartColumn = area.StartColumn + offset;
                    moved.EndColumn = range.EndColumn + offset;
                    result.Add(moved);
                }
                changed = true;
                return result;
            }
            // area lies strictly inside range's rows: the rows below stay, and the middle rows are
            // handled below.
            CellRange6 below = default(CellRange6);
            below.StartColumn = range.StartColumn;
            below.EndColumn = range.EndColumn;
            below.StartRow = area.EndRow + 1;
            below.EndRow = range.EndRow;
            result.Add(below);
            if (area.StartColumn <= range.StartColumn)
            {
                CellRange6 shifted = default(CellRange6);
                shifted.StartRow = area.StartRow;
                shifted.EndRow = area.EndRow;
                shifted.StartColumn = range.StartColumn + offset;
                shifted.EndColumn = range.EndColumn + offset;
                result.Add(shifted);
            }
            else
            {
                CellRange6 leading = default(CellRange6);
                leading.StartRow = area.StartRow;
                leading.EndRow = area.EndRow;
                leading.StartColumn = range.StartColumn;
                leading.EndColumn = area.StartColumn - 1;
                result.Add(leading);
                CellRange6 moved = default(CellRange6);
                moved.StartRow = area.StartRow;
                moved.EndRow = area.EndRow;
                moved.StartColumn = area.StartColumn + offset;
                moved.EndColumn = range.EndColumn + offset;
                result.Add(moved);
            }
            changed = true;
            return result;
        }
    }
    /// <summary>
    /// Runs ShiftColumnGrid on every entry, appending to kept and moved without clearing them.
    /// </summary>
    internal static void ShiftEachByOffset(ArrayList ranges, bool largeGrid, CellRange6 area, int count, ArrayList kept, ArrayList moved)
    {
        int i = 0;
        while (i < ranges.Count)
        {
            ShiftColumnGrid(largeGrid, area, count, (CellRange6)ranges[i], kept, moved);
            i++;
        }
    }
    /// <summary>
    /// Runs InsertShiftColumns on every entry, appending to kept and moved the same way.
    /// </summary>
    internal static void ShiftEachAsRange(ArrayList ranges, bool largeGrid, CellRange6 area, int offset, ArrayList kept, ArrayList moved)
    {
        int i = 0;
        while (i < ranges.Count)
        {
            InsertShiftColumns(largeGrid, area, offset, (CellRange6)ranges[i], kept, moved);
            i++;
        }
    }
    /// <summary>
    /// Sorting form of column insertion: area's rows get offset new columns from area.StartColumn.
    /// Pieces that move right go to moved; pieces left alone or widened in place go to kept. A
    /// range the area misses, or spanning every column (0 to 16383 when largeGrid, else 0 to 255),
    /// goes to kept unchanged. Column caps apply only where area covers all of range's rows.
    /// </summary>
    internal static void InsertShiftColumns(bool largeGrid, CellRange6 area, int offset, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartRow > range.EndRow || area.EndRow < range.StartRow || area.StartColumn > range.EndColumn)
        {
            kept.Add(range);
            return;
        }
        if (largeGrid)
        {
            if (range.StartColumn == 0 && range.EndColumn == 16383)
            {
                kept.Add(range);
                return;
            }
        }
        else if (range.StartColumn == 0 && range.EndColumn == 255)
        {
            kept.Add(range);
            return;
        }
        // area starts at or above range, so no rows of range lie above it.
        if (area.StartRow <= range.StartRow)
        {
            if (area.EndRow >= range.EndRow)
            {
                if (area.StartColumn <= range.StartColumn)
                {
                    range.StartColumn += offset;
                    // A start pushed past 16383 drops the range: it is added to neither list.
                    if (range.StartColumn > 16383)
                    {
                        return;
                    }
                    range.EndColumn += offset;
                    // An end pushed past the cap is cut to 16383, whichever value largeGrid has,
                    // so the part that fits is kept.
                    if (range.EndColumn > 16383)
                    {
                        range.EndColumn = 16383;
                    }
                    moved.Add(range);
                    return;
                }
                else
                {
                    // area starts inside range: the range stays and widens by offset. Example:
                    // columns 2-6, offset 3 gives columns 2-9.
                    range.EndColumn += offset;
                    if (range.EndColumn > 16383)
                    {
                        range.EndColumn = 16383;
                    }
                    kept.Add(range);
                    return;
                }
            }
            else
            {
                // area covers only the top rows: those rows move right and the rows below are
                // kept.
                if (area.StartColumn <= range.StartColumn)
                {
                    CellRange6 shiftedPart = default(CellRange6);
                    shiftedPart.StartRow = range.StartRow;
                    shiftedPart.EndRow = area.EndRow;
                    shiftedPart.StartColumn = range.StartColumn + offset;
                    shiftedPart.EndColumn = range.EndColumn + offset;
                    moved.Add(shiftedPart);
                    CellRange6 restPart = default(CellRange6);
                    restPart.StartRow = area.EndRow + 1;
                    restPart.EndRow = range.EndRow;
                    restPart.StartColumn = range.StartColumn;
                    restPart.EndColumn = range.EndColumn;
                    kept.Add(restPart);
                    return;
                }
                // area starts inside range's columns: the covered rows widen in place and the rows
                // below stay, all in kept.
                CellRange6 extended = default(CellRange6);
                extended.StartRow = range.StartRow;
                extended.EndRow = area.EndRow;
                extended.StartColumn = range.StartColumn;
                extended.EndColumn = range.EndColumn + offset;
                kept.Add(extended);
                CellRange6 rest = default(CellRange6);
                rest.StartRow = area.EndRow + 1;
                rest.EndRow = range.EndRow;
                rest.StartColumn = range.StartColumn;
                rest.EndColumn = range.EndColumn;
                kept.Add(rest);
                return;
            }
        }
        else
        {
            // area starts below range.StartRow, so the rows above it are kept at full width.
            CellRange6 above = default(CellRange6);
            above.StartColumn = range.StartColumn;
            above.EndColumn = range.EndColumn;
            above.StartRow = range.StartRow;
            above.EndRow = area.StartRow - 1;
            kept.Add(above);
            if (area.EndRow >= range.EndRow)
            {
                if (area.StartColumn <= range.StartColumn)
                {
                    CellRange6 shifted = default(CellRange6);
                    shifted.StartRow = area.StartRow;
                    shifted.EndRow = range.EndRow;
                    shifted.StartColumn = range.StartColumn + offset;
                    shifted.EndColumn = range.EndColumn + offset;
                    moved.Add(shifted);
                }
                else
                {
                    CellRange6 extended = default(CellRange6);
                    extended.StartRow = area.StartRow;
                    extended.EndRow = range.EndRow;
                    extended.StartColumn = range.StartColumn;
                    extended.EndColumn = range.EndColumn + offset;
                    kept.Add(extended);
                }
                return;
            }
            if (area.StartColumn <= range.StartColumn)
            {
                CellRange6 shifted = default(CellRange6);
                shifted.StartRow = area.StartRow;
                shifted.EndRow = area.EndRow;
                shifted.StartColumn = range.StartColumn + offset;
                shifted.EndColumn = range.EndColumn + offset;
                moved.Add(shifted);
            }
            else
            {
                CellRange6 extended = default(CellRange6);
                extended.StartRow = area.StartRow;
                extended.EndRow = area.EndRow;
                extended.StartColumn = range.StartColumn;
                extended.EndColumn = range.EndColumn + offset;
                kept.Add(extended);
            }
            CellRange6 below = default(CellRange6);
            below.StartColumn = range.StartColumn;
            below.EndColumn = range.EndColumn;
            below.StartRow = area.EndRow + 1;
            below.EndRow = range.EndRow;
            kept.Add(below);
            return;
        }
    }
    /// <summary>
    /// Column counterpart of ShiftSegmentDeleted: removes count columns from area.StartColumn to
    /// area.EndColumn from a range already cut to area's rows, adding any remainder to moved.
    /// Example: columns 10-20 with columns 12-14 removed, count 3, give columns 10-17; if the
    /// removed columns cover the range, nothing is added.
    /// </summary>
    internal static void ShrinkColumnsBy(bool largeGrid, CellRange6 area, int count, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartColumn <= range.StartColumn)
        {
            // Removed columns lie left of range: it moves left by count.
            if (area.EndColumn < range.StartColumn)
            {
                range.StartColumn -= count;
                range.EndColumn -= count;
                moved.Add(range);
                return;
            }
            // Removed columns cut off the left of range: the part right of area.EndColumn moves
            // left by count.
            if (area.EndColumn < range.EndColumn)
            {
                CellRange6 rest = CellRange6.Create(range.StartRow, area.EndColumn + 1, range.EndRow, range.EndColumn);
                rest.StartColumn -= count;
                rest.EndColumn -= count;
                moved.Add(rest);
                return;
            }
        }
        else
        {
            // Removed columns start inside range and end before it does: the range loses count
            // columns from its end.
            if (area.EndColumn < range.EndColumn)
            {
                range.EndColumn -= count;
                moved.Add(range);
                return;
            }
            // Removed columns run past range's right edge: it ends just left of area.StartColumn.
            range.EndColumn = area.StartColumn - 1;
            moved.Add(range);
        }
    }
    /// <summary>
    /// Single-result form of the column removal: the adjusted range, null when fully removed, or
    /// range unchanged when area starts after range ends. Rows are not compared. Example: columns
    /// 4-9 with columns 2-6 removed, count 5, leave columns 7-9, which become 2-4.
    /// </summary>
    internal static object ShrinkRows(CellRange6 area, int count, CellRange6 range)
    {
        if (area.StartColumn <= range.StartColumn)
        {
            if (area.EndColumn < range.StartColumn)
            {
                range.StartColumn -= count;
                range.EndColumn -= count;
            }
            else
            {
                if (area.EndColumn >= range.EndColumn)
                {
                    return null;
                }
                CellRange6 rest = CellRange6.Create(range.StartRow, area.EndColumn + 1, range.EndRow, range.EndColumn);
                rest.StartColumn -= count;
                rest.EndColumn -= count;
                return rest;
            }
        }
        else if (area.StartColumn <= range.EndColumn)
        {
            if (area.EndColumn < range.EndColumn)
            {
                range.EndColumn -= count;
            }
            else
            {
                range.EndColumn = area.StartColumn - 1;
            }
        }
        return range;
    }
    /// <summary>
    /// Column removal over area for one range: ranges that area misses, that lie left of
    /// area.StartColumn, or that span every column for the grid size go to kept unchanged.
    /// Otherwise range is cut at area's row edges; rows outside area are kept as they are, and rows
    /// inside go through ShrinkColumnsBy into moved.
    /// </summary>
    internal static void ShiftColumnGrid(bool largeGrid, CellRange6 area, int count, CellRange6 range, ArrayList kept, ArrayList moved)
    {
        if (area.StartRow > range.EndRow || area.EndRow < range.StartRow || area.StartColumn > range.EndColumn)
        {
            kept.Add(range);
            return;
        }
        if (largeGrid)
        {
            if (range.StartColumn == 0 && range.EndColumn == 16383)
            {
                kept.Add(range);
                return;
            }
        }
        else if (range.StartColumn == 0 && range.EndColumn == 255)
        {
            kept.Add(range);
            return;
        }
        // area starts at or above range, so there are no rows above it to keep.
        if (area.StartRow <= range.StartRow)
        {
            if (area.EndRow >= range.EndRow)
            {
                ShrinkColumnsBy(largeGrid, area, count, range, kept, moved);
                return;
            }
            // area covers the top rows of range: those rows shrink and the rows below are kept.
            CellRange6 covered = CellRange6.Create(range.StartRow, range.StartColumn, area.EndRow, range.EndColumn);
            ShrinkColumnsBy(largeGrid, area, count, covered, kept, moved);
            CellRange6 below = CellRange6.Create(area.EndRow + 1, range.StartColumn, range.EndRow, range.EndColumn);
            kept.Add(below);
            return;
        }
        else
        {
            // area starts below range.StartRow, so the rows above it are kept.
            CellRange6 above = CellRange6.Create(range.StartRow, range.StartColumn, area.StartRow - 1, range.EndColumn);
            kept.Add(above);
            CellRange6 rest = CellRange6.Create(area.StartRow, range.StartColumn, range.EndRow, range.EndColumn);
            if (area.EndRow >= range.EndRow)
            {
                ShrinkColumnsBy(largeGrid, area, count, rest, kept, moved);
                return;
            }
            CellRange6 covered = CellRange6.Create(area.StartRow, range.StartColumn, area.EndRow, range.EndColumn);
            ShrinkColumnsBy(largeGrid, area, count, covered, kept, moved);
            // rest is reused as the rows below area once the covered rows have been handled.
            rest.StartRow = area.EndRow + 1;
            kept.Add(rest);
            return;
        }
    }
}
