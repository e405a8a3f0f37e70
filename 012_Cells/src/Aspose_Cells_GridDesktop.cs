/*
 * Manages rectangular cell ranges and several small spreadsheet-engine helpers.
 * CellRangeCollection holds CellRange6 values in its InnerList and edits them in place. It looks
 * ranges up by cell, removes them by area, and records new merged areas while rewriting the
 * sheet's cells. It also shifts, copies, clamps and combines ranges when rows or columns are
 * inserted, deleted, moved or copied. NameTable lays extra names over the workbook's global name
 * store without changing it. PasswordEncryptor, ArrayValueWriter, FlagPair and PairBuilder are
 * separate helpers for encryption, building a jagged array of values, and holding small settings.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System;
using System.Collections;
using System.IO;
using System.Web.Caching;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

/// <summary>
/// Every element of InnerList is a boxed CellRange6 struct, so each method reads a copy, changes it
/// and writes it back by index.
/// </summary>
internal sealed class CellRangeCollection : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellRange6 this[int conditionalContextFieldIndex] { get 
    {
            return (CellRange6)(InnerList[conditionalContextFieldIndex]);

        }
    }

    internal void Append(CellRange6 pivotField)
    {
        InnerList.Add(pivotField);

    }

    internal void InsertAt(int index, CellRange6 range)
    {
        InnerList.Insert(index, range);

    }

    internal void SetAt(int fieldIndex, CellRange6 conditionalFormattingCondition)
    {
        InnerList[fieldIndex] = conditionalFormattingCondition;

    }

    /// <summary>
    /// Passes each range to RangeOps.ShiftHorizontal with the given column and count. It drops a
    /// range when the call sets the flag or leaves the range invalid, and otherwise stores the
    /// shifted copy back.
    /// </summary>
    internal void ExcludePoint(int firstColumn, int columnCount)
    {
        if (InnerList.Count != 0)
        {
            for (int i = 0; i < InnerList.Count; i = checked(i + 1))
            {
                CellRange6 range = (CellRange6)(InnerList[i]);
                bool flag = false;
                range = RangeOps.ShiftHorizontal(range, firstColumn, columnCount, ref flag);
                if (flag || range.IsInvalid())
                {
                    InnerList.RemoveAt(i);
                    // Steps back after a removal so the element that moved into slot i is not
                    // skipped when the loop increments.
                    i = checked(i - 1);
                }
                else
                {
                    InnerList[i] = range;
                }
            }
        }

    }

    /// <summary>
    /// Does the same as ExcludePoint, but uses RangeOps.ShiftVertical with a first row and a row
    /// count.
    /// </summary>
    internal void ExcludeCell(int firstRow, int rowCount)
    {
        if (InnerList.Count != 0)
        {
            for (int i = 0; i < InnerList.Count; i = checked(i + 1))
            {
                CellRange6 range = (CellRange6)(InnerList[i]);
                bool flag = false;
                range = RangeOps.ShiftVertical(range, firstRow, rowCount, ref flag);
                if (flag || range.IsInvalid())
                {
                    InnerList.RemoveAt(i);
                    i = checked(i - 1);
                }
                else
                {
                    InnerList[i] = range;
                }
            }
        }

    }

    /// <summary>
    /// The bounds are inclusive on all four sides. A range spanning rows 2–4 and columns 1–1
    /// therefore contains (4, 1) but not (5, 1).
    /// </summary>
    internal bool ContainsPoint(int row, int column)
    {
        for (int i = 0; i < InnerList.Count; i = checked(i + 1))
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((range.StartRow <= row) && (range.EndRow >= row) && ((range.StartColumn <= column) && (range.EndColumn >= column)))
            {
                return true;

            }
        }
        return false;

    }

    /// <summary>
    /// Looks only at ranges that cover the row and start before limit. An exact start at column
    /// returns at once; otherwise the range with the smallest start greater than column wins. For
    /// example, with column 3, limit 20 and ranges starting at 10 then 6, limit shrinks to 10 and
    /// the result is the range starting at 6. Returns CellRange6.Empty when nothing qualifies.
    /// </summary>
    internal CellRange6 FindClosestBelow(int row, int column, int limit)
    {
        CellRange6 closest = CellRange6.Empty;
        for (int i = 0; i < InnerList.Count; i = checked(i + 1))
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if (((range.StartRow <= row) && (range.EndRow >= row)) && (range.StartColumn < limit))
            {
                if (range.StartColumn > column)
                {
                    closest = range;
                    // Shrinking limit makes every later candidate start further left, so the last
                    // one stored is the nearest.
                    limit = range.StartColumn;
                }
                else if (range.StartColumn == column)
                {
                    return range;

                }
            }
        }
        return closest;

    }

    /// <summary>
    /// Returns the first range whose Contains accepts the cell, in list order, or CellRange6.Empty.
    /// </summary>
    public CellRange6 FindAt(int row, int column)
    {
        for (int i = 0; i < InnerList.Count; i = checked(i + 1))
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if (range.Contains(row, column))
            {
                return range;
            }
        }
        return CellRange6.Empty;

    }

    public CellRange4 GetSheetRange(Worksheet2 sheet, int row, int column)
    {
        for (int i = 0; i < InnerList.Count; i = checked(i + 1))
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if (((range.StartRow <= row) && (range.EndRow >= row)) && ((range.StartColumn <= column) && (range.EndColumn >= column)))
            {
                // Converts inclusive bounds into counts. For example, rows 2–4 become a count of 3
                // and columns 5–5 a count of 1.
                return sheet.CreateRange(range.StartRow, range.StartColumn, checked(range.EndRow - range.StartRow + 1), checked(range.EndColumn - range.StartColumn + 1));

            }
        }
        return null;

    }

    /// <summary>
    /// Throws when either count is zero and validates the inclusive end coordinates first. A single
    /// cell removes only the first range that covers it. A larger rectangle removes every range
    /// lying wholly inside it, while partly overlapping ranges stay.
    /// </summary>
    public void RemoveRectangle(int firstRow, int firstColumn, int rowCount, int columnCount)
    {
        if ((rowCount == 0) || (columnCount == 0))
        {
            throw new ArgumentException(StringPool.Lookup(-187745101));
        }
        FormatUtilities.ValidateRange(firstRow, firstColumn, checked((firstRow + rowCount) - 1), checked((firstColumn + columnCount) - 1));
        if (rowCount == 1)
        {
            if (columnCount == 1)
            {
                int i = 0;
                while (i < InnerList.Count)
                {
                    CellRange6 range = (CellRange6)(InnerList[i]);
                    if ((range.StartRow <= firstRow) && (range.EndRow >= firstRow) && ((range.StartColumn <= firstColumn) && (range.EndColumn >= firstColumn)))
                    {
                        InnerList.RemoveAt(i);
                        break;

                    }
                    i++;
                }
                return;

            }
        }
        CellRange6 area = CellRange6.Create(firstRow, firstColumn, checked((firstRow + rowCount) - 1), checked((firstColumn + columnCount) - 1));
        // Walks backwards so that RemoveAt does not shift elements that have not been visited yet.
        int j = checked(InnerList.Count - 1);
        while (j >= 0)
        {
            CellRange6 range = (CellRange6)(InnerList[j]);
            if (area.ContainsRange(range))
            {
                InnerList.RemoveAt(j);
            }
            j--;
        }

    }

    /// <summary>
    /// Checks the same way as RemoveRectangle and handles a single cell the same way. For a larger
    /// rectangle it removes only the first range whose four bounds equal the requested ones
    /// exactly.
    /// </summary>
    public void RemoveExactRectangle(int firstRow, int firstColumn, int rowCount, int columnCount)
    {
        if ((rowCount == 0) || (columnCount == 0))
        {
            throw new ArgumentException(StringPool.Lookup(-187745101));
        }
        FormatUtilities.ValidateRange(firstRow, firstColumn, checked((firstRow + rowCount) - 1), checked((firstColumn + columnCount) - 1));
        if (rowCount == 1)
        {
            if (columnCount == 1)
            {
                int i = 0;
                while (i < InnerList.Count)
                {
                    CellRange6 range = (CellRange6)(InnerList[i]);
                    if ((range.StartRow <= firstRow) && (range.EndRow >= firstRow) && ((range.StartColumn <= firstColumn) && (range.EndColumn >= firstColumn)))
                    {
                        InnerList.RemoveAt(i);
                        break;

                    }
                    i++;
                }
                return;

            }
        }
        int j = 0;
        while (j < InnerList.Count)
        {
            CellRange6 range = (CellRange6)(InnerList[j]);
            if (((((range.StartRow == firstRow) && (range.EndRow == checked((firstRow + rowCount) - 1))) && (range.StartColumn == firstColumn)) && (range.EndColumn == checked((firstColumn + columnCount) - 1)))) {
                InnerList.RemoveAt(j);
                break;

            }
            j++;
        }

    }

    /// <summary>
    /// Records a merged area and rewrites the sheet cells under it. Existing ranges lying wholly
    /// inside the new area are dropped, and a partial overlap either returns or throws. The first
    /// non-blank cell's value and style move to the top-left cell, the other non-blank cells are
    /// cleared, and then the area is added.
    /// </summary>
    public void WriteToSheet(Worksheet2 sheet, int firstRow, int firstColumn, int rowCount, int columnCount, bool throwOnNested)
    {
        if ((rowCount == 0) || (columnCount == 0))
        {
            // With throwOnNested set, zero counts and partial overlaps end the call quietly and
            // add nothing; otherwise they throw.
            if (throwOnNested)
            {
                return;
            }
            throw new ArgumentException(StringPool.Lookup(-187745101));
        }
        FormatUtilities.ValidateRange(firstRow, firstColumn, checked((firstRow + rowCount) - 1), checked((firstColumn + columnCount) - 1));
        // A 1×1 request adds no range and leaves the cells unchanged.
        if (rowCount == 1)
        {
            if (columnCount == 1)
            {
                return;
            }
        }
        CellRange6 merged = default(CellRange6);
        merged.StartRow = firstRow;
        merged.StartColumn = firstColumn;
        merged.EndRow = checked((firstRow + rowCount) - 1);
        merged.EndColumn = checked((firstColumn + columnCount) - 1);
        int i = 0;
        while (i < InnerList.Count)
        {
            CellRange6 existing = (CellRange6)(InnerList[i]);
            // Intersect returns null when the ranges do not touch. When they do, it returns a
            // boxed CellRange6 for the shared area.
            object intersection = RangeOps.Intersect(merged, existing);
            if (intersection != null)
            {
                CellRange6 overlap = (CellRange6)intersection;
                // The intersection equals the existing range only when the existing range lies
                // wholly inside the new one.
                if (((overlap.StartRow == existing.StartRow) && (overlap.StartColumn == existing.StartColumn)) && (overlap.EndRow == existing.EndRow) && (overlap.EndColumn == existing.EndColumn))
                {
                    // The post-decrement combines with the i++ at the loop's end to revisit the
                    // same slot after removal.
                    InnerList.RemoveAt(i--);
                }
                else
                {
                    if (throwOnNested)
                    {
                        return;

                    }
                    StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187941904));
                    RangeOps.AppendRange(stringBuilder, merged.StartRow, merged.StartColumn, merged.EndRow, merged.EndColumn);
                    stringBuilder.Append(StringPool.Lookup(-187941938));
                    RangeOps.AppendRange(stringBuilder, existing.StartRow, existing.StartColumn, existing.EndRow, existing.EndColumn);
                    stringBuilder.Append(StringPool.Lookup(-187941954));
                    throw new FormulaException(ErrorKind.Limitation, stringBuilder.ToString());

                }
            }
            i++;
        }
        bool flag = false;
        // The top-left cell is fetched once before the scan, and the reference check below skips
        // copying it onto itself.
        CellEditor copyShareStringCell = sheet.GetCell(firstRow, firstColumn, false);
        int j = firstRow;
        while (j < checked(firstRow + rowCount))
        {
            Row row = sheet.GetRows().GetRow(j, true, false, false);
            if (row != null)
            {
                int k = firstColumn;
                while (k < checked(firstColumn + columnCount))
                {
                    CellEditor cell = row.RequireCell(k);
                    if ((cell != null) && (cell.Cell.ValueType != ValueKind11.Blank))
                    {
                        if (!flag)
                        {
                            // Only Double, RK and String values are copied. Any other value type
                            // still passes its style index to the top-left cell.
                            if (((object)cell != (object)copyShareStringCell))
                            {
                                switch (cell.Cell.ValueType)
                                {
                                    case ValueKind11.Double:

                                    case ValueKind11.RK:
                                        {
                                            copyShareStringCell.SetTypedValue(cell.Cell.ValueType, cell.Cell.Value, true);
                                            break;
                                        }
                                    case ValueKind11.String:
                                        {
                                            copyShareStringCell.CopyStringRef(cell, null);
                                            break;
                                        }
                                }
                                int styleIndex = cell.GetXfIndex();
                                copyShareStringCell.SetStyleIndex(styleIndex);

                            }
                            flag = true;
                        }
                        // Clears every non-blank cell except the top-left one, including the cell
                        // whose value was just copied.
                        if (((j != firstRow) || (k != firstColumn)))
                        {
                            cell.SetText(null);
                        }
                    }
                    k++;
                }

            }
            j++;
        }
        InnerList.Add(merged);

    }

    /// <summary>
    /// Like WriteToSheet, except that the overlap check runs only when mergeOnOverlap is true. With
    /// throwOnNested true, a partly overlapping range is absorbed by growing the new area to the
    /// bounding box of both and removing the old range. The cell scan below still walks only the
    /// requested firstRow..firstRow+rowCount rectangle, while the added range carries any grown
    /// bounds.
    /// </summary>
    public void WriteMerged(Worksheet2 sheet, int firstRow, int firstColumn, int rowCount, int columnCount, bool mergeOnOverlap, bool throwOnNested)
    {
        if ((rowCount == 0) || (columnCount == 0))
        {
            throw new ArgumentException(StringPool.Lookup(-187745101));
        }
        FormatUtilities.ValidateRange(firstRow, firstColumn, checked((firstRow + rowCount) - 1), checked((firstColumn + columnCount) - 1));
        CellRange6 merged = default(CellRange6);
        merged.StartRow = firstRow;
        merged.StartColumn = firstColumn;
        merged.EndRow = checked((firstRow + rowCount) - 1);
        merged.EndColumn = checked((firstColumn + columnCount) - 1);
        if (mergeOnOverlap)
        {
            int i = 0;
            while (i < InnerList.Count)
            {
                CellRange6 existing = (CellRange6)(InnerList[i]);
                object intersection = RangeOps.Intersect(merged, existing);
                if (intersection != null)
                {
                    CellRange6 overlap = (CellRange6)intersection;
                    // Removing without advancing i keeps the next element, now at slot i, in line
                    // for checking.
                    if (((overlap.StartRow == existing.StartRow) && (overlap.StartColumn == existing.StartColumn)) && (overlap.EndRow == existing.EndRow) && (overlap.EndColumn == existing.EndColumn)) {
                        InnerList.RemoveAt(i);
                        continue;

                    }
                    // Worked example: a new area covering rows 2–5 and columns 1–3 that overlaps
                    // an existing range covering rows 4–8 and columns 2–6 grows to rows 2–8 and
                    // columns 1–6.
                    if (throwOnNested)
                    {
                        if ((merged.StartRow > existing.StartRow))
                        {
                            merged.StartRow = existing.StartRow;
                        }
                        if ((merged.StartColumn > existing.StartColumn))
                        {
                            merged.StartColumn = existing.StartColumn;
                        }
                        if ((merged.EndColumn < existing.EndColumn))
                        {
                            merged.EndColumn = existing.EndColumn;
                        }
                        if ((merged.EndRow < existing.EndRow))
                        {
                            merged.EndRow = existing.EndRow;
                        }
                        InnerList.RemoveAt(i--);

                    }
                    else
                    {
                        StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187941904));
                        RangeOps.AppendRange(stringBuilder, merged.StartRow, merged.StartColumn, merged.EndRow, merged.EndColumn);
                        stringBuilder.Append(StringPool.Lookup(-187941938));
                        RangeOps.AppendRange(stringBuilder, existing.StartRow, existing.StartColumn, existing.EndRow, existing.EndColumn);
                        stringBuilder.Append(StringPool.Lookup(-187941954));
                        throw new FormulaException(ErrorKind.Limitation, stringBuilder.ToString());

                    }
                }
                i++;
            }

        }
        // The flag becomes true at the first non-blank cell, so only that cell's value and style
        // reach the top-left cell.
        bool flag = false;
        int j = firstRow;
        while (j < checked(firstRow + rowCount))
        {
            Row row = sheet.GetRows().GetRow(j, true, false, false);
            if (row != null)
            {
                int k = firstColumn;
                while (k < checked(firstColumn + columnCount))
                {
                    CellEditor cell = row.RequireCell(k);
                    if ((cell != null) && (cell.Cell.ValueType != ValueKind11.Blank))
                    {
                        if (!flag)
                        {
                            // The top-left cell is looked up here only when the first non-blank
                            // cell lies elsewhere; otherwise it already holds the value.
                            if (((j != firstRow) || (k != firstColumn)))
                            {
                                CellEditor cell2 = sheet.GetCell(firstRow, firstColumn, false);
                                switch (cell.Cell.ValueType)
                                {
                                    case ValueKind11.Double:

                                    case ValueKind11.RK:
                                        {
                                            cell2.SetTypedValue(cell.Cell.ValueType, cell.Cell.Value, true);
                                            break;
                                        }
                                    case ValueKind11.String:
                                        {
                                            cell2.CopyStringRef(cell, null);
                                            break;
                                        }
                                }
                                int styleIndex = cell.GetXfIndex();
                                cell2.SetStyleIndex(styleIndex);

                            }
                            flag = true;
                        }
                        if (((j != firstRow) || (k != firstColumn)))
                        {
                            cell.SetText(null);
                        }
                    }
                    k++;
                }

            }
            j++;
        }
        InnerList.Add(merged);

    }

    /// <summary>
    /// Returns a new ArrayList holding the same boxed elements, so later changes to this collection
    /// do not alter its length.
    /// </summary>
    internal ArrayList ToArrayList()
    {
        ArrayList arrayList = new ArrayList();
        arrayList.AddRange(InnerList);
        return arrayList;

    }

    /// <summary>
    /// The array has Count slots and is filled from the last index down, keeping list order.
    /// </summary>
    internal CellRange6[] ToArray()
    {
        CellRange6[] array = new CellRange6[checked(Count - 1 + 1)];
        int i = checked(InnerList.Count - 1);
        while (i >= 0)
        {
            array[i] = (CellRange6)(InnerList[i]);
            i--;
        }
        return array;

    }

    /// <summary>
    /// Drops ranges that start beyond row 65535 or column 255, and cuts ends that go past those
    /// bounds. For example, rows 100–70000 and columns 3–300 become rows 100–65535 and columns
    /// 3–255.
    /// </summary>
    internal void ClampToLimits()
    {
        int i = checked(InnerList.Count - 1);
        while (i >= 0)
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((range.StartRow > 65535 || range.StartColumn > 255))
            {
                InnerList.RemoveAt(i);
            }
            else if ((range.EndRow > 65535))
            {
                // The column end is clamped here as well, because the following else-if branch is
                // not reached once the row end was too large.
                range.EndRow = 65535;
                if ((range.EndColumn > 255))
                {
                    range.EndColumn = 255;
                }
                InnerList[i] = range;
            }
            else if ((range.EndColumn > 255))
            {
                range.EndColumn = 255;
                InnerList[i] = range;
            }
            i--;
        }

    }

    /// <summary>
    /// Ranges whose columns start right of rangeToDelete and whose rows lie within its row span
    /// move left by rowsDeleted columns. Ranges wholly inside rangeToDelete are removed, and all
    /// others are left unchanged. For example, with rangeToDelete covering rows 0–9 and columns 2–3
    /// and rowsDeleted 2, a range covering rows 1–1 and columns 5–6 becomes columns 3–4.
    /// </summary>
    internal void ShiftRowsUp(CellRange6 rangeToDelete, int rowsDeleted)
    {
        int i = 0;
        while (i < InnerList.Count)
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((range.StartColumn > rangeToDelete.EndColumn))
            {
                if ((range.StartRow >= rangeToDelete.StartRow) && (range.EndRow <= rangeToDelete.EndRow))
                {
                    range.StartColumn = checked(range.StartColumn - rowsDeleted);
                    range.EndColumn = checked(range.EndColumn - rowsDeleted);
                    InnerList[i] = range;
                }
            }
            else if (((range.StartRow >= rangeToDelete.StartRow) && (range.EndRow <= rangeToDelete.EndRow)) && ((range.StartColumn >= rangeToDelete.StartColumn) && (range.EndColumn <= rangeToDelete.EndColumn)))
            {
                InnerList.RemoveAt(i);
                i = checked(i - 1);
            }
            i++;
        }

    }

    /// <summary>
    /// This is the row-wise counterpart of ShiftRowsUp. Ranges below rangeToDelete and within its
    /// column span move up by fieldsDeleted rows, and ranges wholly inside rangeToDelete are
    /// removed.
    /// </summary>
    internal void ShiftColumnsLeft(CellRange6 rangeToDelete, int fieldsDeleted)
    {
        int i = 0;
        while (i < InnerList.Count)
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((range.StartRow > rangeToDelete.EndRow))
            {
                if ((range.StartColumn >= rangeToDelete.StartColumn) && (range.EndColumn <= rangeToDelete.EndColumn))
                {
                    range.StartRow = checked(range.StartRow - fieldsDeleted);
                    range.EndRow = checked(range.EndRow - fieldsDeleted);
                    InnerList[i] = range;
                }
            }
            else if (((range.StartRow >= rangeToDelete.StartRow) && (range.EndRow <= rangeToDelete.EndRow)) && ((range.StartColumn >= rangeToDelete.StartColumn) && (range.EndColumn <= rangeToDelete.EndColumn)))
            {
                InnerList.RemoveAt(i);
                i = checked(i - 1);
            }
            i++;
        }

    }

    /// <summary>
    /// Ranges starting at or right of rangeToInsert's first column, with rows inside its row span,
    /// move right by rows columns; nothing is removed.
    /// </summary>
    internal void ShiftRowsDown(CellRange6 rangeToInsert, int rows)
    {
        int i = 0;
        while (i < InnerList.Count)
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((rangeToInsert.StartColumn <= range.StartColumn) && (range.StartRow >= rangeToInsert.StartRow) && (range.EndRow <= rangeToInsert.EndRow))
            {
                range.StartColumn = checked(range.StartColumn + rows);
                range.EndColumn = checked(range.EndColumn + rows);
                InnerList[i] = range;
            }
            i++;
        }

    }

    /// <summary>
    /// Ranges starting at or below rangeToInsert's first row, with columns inside its column span,
    /// move down by fields rows.
    /// </summary>
    internal void ShiftColumnsRight(CellRange6 rangeToInsert, int fields)
    {
        int i = 0;
        while (i < InnerList.Count)
        {
            CellRange6 range = (CellRange6)(InnerList[i]);
            if ((rangeToInsert.StartRow <= range.StartRow) && (range.StartColumn >= rangeToInsert.StartColumn) && (range.EndColumn <= rangeToInsert.EndColumn))
            {
                range.StartRow = checked(range.StartRow + fields);
                range.EndRow = checked(range.EndRow + fields);
                InnerList[i] = range;
            }
            i++;
        }

    }

    /// <summary>
    /// Copies only ranges from copied whose columns lie within srcRow..srcRow+rows-1. Each is
    /// shifted by desFirstRow - srcRow columns and keeps its width and rows. For example, srcRow 3
    /// and desFirstRow 10 turn columns 4–5 into columns 11–12.
    /// </summary>
    internal void AppendShiftedRows(CellRangeCollection copied, int srcRow, int desFirstRow, int rows)
    {
        int i = 0;
        while (i < copied.Count)
        {
            CellRange6 range = copied[i];
            if ((range.StartColumn >= srcRow) && (range.EndColumn <= checked(((srcRow + rows) - 1))))
            {
                CellRange6 rangeToAdd = default(CellRange6);
                rangeToAdd.StartRow = range.StartRow;
                rangeToAdd.EndRow = range.EndRow;
                rangeToAdd.StartColumn = checked((desFirstRow + range.StartColumn) - srcRow);
                rangeToAdd.EndColumn = checked((rangeToAdd.StartColumn + range.EndColumn) - range.StartColumn);
                InnerList.Add(rangeToAdd);
            }
            i++;
        }

    }

    /// <summary>
    /// Adds a CellRange6.Copy of each element of toCopy in order, without checking for overlaps
    /// with existing ranges.
    /// </summary>
    internal void AppendCopies(CellRangeCollection toCopy)
    {
        int i = 0;
        while (i < toCopy.Count)
        {
            CellRange6 range = CellRange6.Copy(toCopy[i]);
            InnerList.Add(range);
            i++;
        }

    }

    /// <summary>
    /// First removes ranges whose rows lie wholly in desFirstField..desFirstField+fields-1. Then it
    /// appends the ranges of copied whose rows lie wholly in the source band, shifted down by the
    /// band offset. For example, srcFirstField 2, desFirstField 20 and a source covering rows 3–4
    /// give rows 21–22 with the same columns.
    /// </summary>
    internal void ReplaceColumns(CellRangeCollection copied, int srcFirstField, int desFirstField, int fields)
    {
        // The backward loop keeps the indexer valid as items are removed. Remove deletes the first
        // element equal to the value read, which is the one just read or one identical to it.
        int i = checked(Count - 1);
        while (i >= 0)
        {
            CellRange6 range = this[i];
            if ((range.StartRow >= desFirstField) && (range.EndRow < checked(desFirstField + fields)))
            {
                InnerList.Remove(range);
            }
            i--;
        }
        int start = 0;
        int last = checked((copied.Count - 1));
        int j = start;
        while (j <= last)
        {
            CellRange6 source = copied[j];
            if ((source.StartRow >= srcFirstField) && (source.EndRow < checked(srcFirstField + fields)))
            {
                CellRange6 rangeToAdd = default(CellRange6);
                int offset = unchecked(source.StartRow - srcFirstField);
                int span = unchecked(source.EndRow - source.StartRow);
                rangeToAdd.StartRow = checked(desFirstField + offset);
                rangeToAdd.EndRow = checked(rangeToAdd.StartRow + span);
                rangeToAdd.StartColumn = source.StartColumn;
                rangeToAdd.EndColumn = source.EndColumn;
                InnerList.Add(rangeToAdd);
            }
            j++;
        }

    }

    /// <summary>
    /// Ranges wholly inside srcRange move so that srcRange's top-left lands on (deltaOfFirstField,
    /// deltaOfFirstRow). For example, srcRange starting at row 2, column 1 with deltas 10 and 4
    /// shifts rows by +8 and columns by +3. Other ranges lying wholly inside the destination block
    /// of fields rows by rows columns are removed.
    /// </summary>
    internal void AdjustForMove(CellRange6 srcRange, int fields, int rows, int deltaOfFirstField, int deltaOfFirstRow)
    {
        int i = 0;
        checked
        {
            while (i < this.Count)
            {
                CellRange6 range = this[i];
                if ((srcRange.StartRow <= range.StartRow) && (srcRange.EndRow >= range.EndRow) && (srcRange.StartColumn <= range.StartColumn) && (srcRange.EndColumn >= range.EndColumn))
                {
                    range.StartRow += (deltaOfFirstField - srcRange.StartRow);
                    range.EndRow += (deltaOfFirstField - srcRange.StartRow);
                    range.StartColumn += (deltaOfFirstRow - srcRange.StartColumn);
                    range.EndColumn += (deltaOfFirstRow - srcRange.StartColumn);
                    InnerList[i] = range;

                }
                else if ((deltaOfFirstField <= range.StartRow) && ((deltaOfFirstField + fields) - 1) >= range.EndRow && (deltaOfFirstRow <= range.StartColumn) && ((deltaOfFirstRow + rows) - 1) >= range.EndColumn)
                {
                    RemoveAt(i);
                    i--;
                }
                i++;

            }

        }

    }

    /// <summary>
    /// Compares each range with every later one, working from the end of the list. When the
    /// workbook settings are not compatible, two intersecting unequal ranges are replaced by their
    /// union. Otherwise, and for equal ranges, the later one is simply removed.
    /// </summary>
    internal void MergeOverlaps(Workbook3 workbook)
    {
        if (Count <= 1)
        {
            return;
        }
        checked
        {
            int i = 0;
            while (i < Count - 1)
            {
                CellRange6 current = this[i];
                int j = Count - 1;
                while (j > i)
                {
                    CellRange6 other = this[j];
                    if (RangeOps.Intersect(current, other) != null)
                    {
                        if (!workbook.GetSettings().IsCompatible() && !RangeOps.EqualsRange(current, other))
                        {
                            current = RangeOps.Union(current, other);
                            RemoveAt(j);
                            // After a union the merged range may now meet ranges already passed.
                            // Setting j to Count restarts the inner scan at the last element once
                            // j is decremented.
                            j = Count;

                        }
                        else
                        {
                            RemoveAt(j);
                        }
                    }
                    j += -1;
                }
                // Writes the possibly enlarged range back to slot i before moving on.
                SetAt(i, current);
                i++;
            }

        }

    }

    /// <summary>
    /// Collects into a new RectangleSet the intersections with rangesToSubtract whose top-left
    /// corner differs from the intersected range's own top-left. Ranges that do not intersect, or
    /// that share that corner, add nothing.
    /// </summary>
    internal RectangleSet FindAdjacent(CellRange6 rangesToSubtract)
    {
        CellRange6 current = default(CellRange6);
        RectangleSet rectangleSet = new RectangleSet(Count);
        foreach (CellRange6 item in this)
        {
            current = item;
            object intersection = RangeOps.Intersect(rangesToSubtract, current);
            if (intersection != null)
            {
                CellRange6 overlap = (CellRange6)intersection;
                if (((overlap.StartRow != current.StartRow) || (overlap.StartColumn != current.StartColumn)))
                {
                    rectangleSet.IndexOfSpan(overlap);

                }
            }
        }
        return rectangleSet;

    }
}

/// <summary>
/// Serves names from the workbook's global name store for indexes below baseCount. Names added
/// later are kept only here, at indexes baseCount and up, mapped by the name to its index. For
/// example, with baseCount 5 and one added name, index 5 maps to addedNames[0].
/// </summary>
internal sealed class NameTable : IItemStore
{
    private readonly FormulaContext2 context;

    private readonly ItemTable baseTable;

    private readonly int baseCount;

    /// <summary>
    /// Counts successful FindName lookups and additions, less removals of added names. It feeds
    /// IsInUse and is added into GetVersion.
    /// </summary>
    private uint useCount;

    private readonly Hashtable indexByName = new Hashtable();

    private readonly ArrayList addedNames = new ArrayList();

    /// <summary>
    /// True only when no loaded sheet has a visibility other than Global.
    /// </summary>
    private readonly bool allowAdd;

    internal NameTable(FormulaContext2 formulaContext)
    {
        context = formulaContext;
        baseTable = (ItemTable)(formulaContext.Workbook.Data.GetGlobals().NameStore);
        baseCount = baseTable.GetSize();
        bool flag = true;
        foreach (Worksheet3 sheet in formulaContext.Sheets)
        {
            if ((sheet.GetState() == SheetState.Loaded) && (sheet.GetSettings().GetVisibility() != NameVisibility.Global))
            {
                flag = false;
            }
        }
        allowAdd = flag;

    }

    /// <summary>
    /// Cloning is not supported; the method always throws FormulaException.
    /// </summary>
    public IItemStore Clone()
    {
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188052743));
    }

    internal bool IsInUse()
    {
        return (bool)(useCount != 0u);
    }
    public CellStyleRef GetItem(int index)
    {
        if (index < baseCount)
        {
            return baseTable.GetItem(index);
        }
        // Added names are returned as fresh CellStyleRef objects carrying their overlay index, not
        // as stored instances.
        CellStyleRef item = new CellStyleRef((string)(addedNames[checked(index - baseCount)]), 1)
        {
            Index = index
        };
        return item;

    }

    public string GetName(int index)
    {
        if (index < baseCount)
        {
            return baseTable.GetName(index);
        }
        return (string)(addedNames[checked(index - baseCount)]);

    }

    public CellStyleRef FindItem(string name)
    {
        CellStyleRef item = baseTable.FindItem(name);
        if (item != null)
        {
            return item;

        }
        object stored = indexByName[name];
        if (stored != null)
        {
            int index = (int)(stored);
            item = new CellStyleRef((string)(addedNames[checked(index - baseCount)]), 1)
            {
                Index = index
            };
            return item;

        }
        return null;

    }

    /// <summary>
    /// Adds nothing to either store: it returns the existing entry with the same name, or null.
    /// </summary>
    public CellStyleRef AddItem(CellStyleRef item)
    {
        return FindItem(item.Name);

    }

    /// <summary>
    /// Both setters are empty, so updates to items or names are ignored.
    /// </summary>
    public void SetItem(CellStyleRef item)
    {


    }

    public void SetName(CellStyleRef item)
    {


    }

    /// <summary>
    /// Looks in the base store first, then in the added names. If neither has the name, it may
    /// append it, and each successful path increments useCount.
    /// </summary>
    public CellStyleRef FindName(string name)
    {
        CellStyleRef item = baseTable.FindItem(name);
        if (item != null)
        {
            useCount = (uint)(useCount + 1u);
            return item;

        }
        object stored = indexByName[name];
        if (stored != null)
        {
            useCount = (uint)(useCount + 1u);
            int index = (int)(stored);
            item = new CellStyleRef((string)(addedNames[checked(index - baseCount)]), 1)
            {
                Index = index
            };
            return item;

        }
        int newIndex;
        if (allowAdd)
        {
            useCount = (uint)(useCount + 1u);
            newIndex = checked(baseCount + addedNames.Count);
            addedNames.Add(name);
            // In this branch the name is mapped only when CanCreateNames is true. Without that
            // mapping, FindItem cannot find the name, and a later FindName call for it appends
            // another entry.
            if (context.CanCreateNames())
            {
                indexByName.Add(name, newIndex);

            }

        }
        else if (context.CanCreateNames())
        {
            useCount = (uint)(useCount + 1u);
            newIndex = checked(baseCount + addedNames.Count);
            addedNames.Add(name);
            indexByName.Add(name, newIndex);

        }
        else
        {
            // When nothing can be added, the returned item has Index -1 and both stores and
            // useCount are left unchanged.
            newIndex = -1;
        }
        item = new CellStyleRef(name, 1)
        {
            Index = newIndex
        };
        return item;

    }

    public int GetCount()
    {
        return checked(baseCount + addedNames.Count);

    }

    /// <summary>
    /// The sum is taken unchecked, so overflowing past uint's maximum wraps around instead of
    /// throwing.
    /// </summary>
    public uint GetVersion()
    {
        return (uint)unchecked(baseTable.GetVersion() + useCount);

    }

    public int GetSize()
    {
        return checked(baseCount + addedNames.Count);

    }

    public bool IsEmpty()
    {
        return false;

    }

    /// <summary>
    /// Removals below baseCount go to the base store. For added names only useCount drops, and the
    /// name stays in addedNames.
    /// </summary>
    public void Remove(CellStyleRef item)
    {
        if (item.Index < baseCount)
        {
            baseTable.Remove(item);
            return;
        }
        useCount--;
    }

    public void RemoveAt(int index)
    {
        if (index < baseCount)
        {
            baseTable.RemoveAt(index);
            return;
        }
        useCount--;
    }
}

/// <summary>
/// All three setters must be called before Encrypt: the key, the algorithm identifier, and the
/// header that goes into the result.
/// </summary>
internal sealed class PasswordEncryptor : EncryptorBase
{

    private static readonly AlgorithmRegistry2 registry = AlgorithmRegistry2.Instance;
    private string algorithmId;

    private Algorithm header;
    private KeyBytes key;

    internal void SetHeader(Algorithm writePassword)
    {
        header = writePassword;
    }

    internal void SetKey(KeyBytes openPassword)
    {
        key = openPassword;
    }

    internal void SetPassword(string encryptionAlgorithm)
    {
        algorithmId = encryptionAlgorithm;
    }

    /// <summary>
    /// Resolves the stored algorithm identifier to a name and a cipher through the shared registry.
    /// It draws a random salt, initializes the cipher for encryption with the key and salt, and
    /// encrypts the whole byte content in one ReadChunk call. The result wraps the header with a
    /// scheme made of the identifier and salt, and the ciphertext.
    /// </summary>
    public MemberWrapper Encrypt(KeyBytes content, RandomSource3 random)
    {
        byte[] bytes = content.GetBytes();
        string text = registry.GetNameMapping(algorithmId);
        IChunkReader cipher = registry.ParseDocument(text);
        // The salt is 8 bytes when the name check on the algorithm name succeeds, and 16 bytes
        // otherwise.
        byte[] salt = new byte[StreamUtil.CreateList(text, StringPool.Lookup(-188291655)) ? 8 : 16];
        random.NextBytes(salt);
        CipherParameters parameters = new CascadeStream((CipherParameters)key, salt);
        cipher.Initialize(true, new AuthOptionsWrapper(parameters, random));
        BlobValue encrypted = new AsnOctetString(cipher.ReadChunk(bytes, 0, bytes.Length));
        // The same salt is stored beside the algorithm identifier, so the reading side can rebuild
        // the same parameters.
        DerSequence sequence = new DerSequence(new SerializableBase[]
        {
            new ObjectIdentifier(algorithmId),
            new AsnOctetString(salt)
        });
        Algorithm scheme = new Algorithm(ResourceKeys.EncryptionSchemeId, sequence);
        return new MemberWrapper(new EncryptedStream2(header, scheme, encrypted));
    }
}

/// <summary>
/// Builds a jagged object array through callbacks. WriteByte must come first to size the rows.
/// WriteInt then starts each row and makes it current for WriteObject, WriteRange and Fill, and
/// ReadValue returns the finished array.
/// </summary>
internal sealed class ArrayValueWriter : IBufferWriter
{
    [Tracked]
    private readonly ArrayType arrayType;
    [Tracked]
    private readonly EvalContext context;

    /// <summary>
    /// Set by WriteInt; the column writers and Fill write into this row.
    /// </summary>
    private object[] currentRow;

    private object[][] rows;
    /// <summary>
    /// Computed once, on first need, from arrayType.GetBounds() in the given context, and then
    /// reused.
    /// </summary>
    private object defaultValue;

    /// <summary>
    /// Created once with the columnCount of the first Copy or FillRange call. The same array
    /// instance is then placed in every row those methods fill, so a change to one of those rows
    /// shows in all of them.
    /// </summary>
    private object[] defaultRow;

    public ArrayValueWriter(ArrayType source, EvalContext evalContext)
    {
        arrayType = source;
        context = evalContext;
    }
    /// <summary>
    /// Allocates rowCount slots, all null until WriteInt, Copy or FillRange sets them.
    /// </summary>
    public void WriteByte(int rowCount)
    {
        rows = new object[checked((rowCount - 1 + 1))][];
    }
    public void WriteInt(int rowIndex, int columnCount)
    {
        currentRow = new object[checked((columnCount - 1 + 1))];
        rows[rowIndex] = currentRow;
    }
    /// <summary>
    /// WriteObject evaluates the cell in the context, while WriteRange reads the item at the source
    /// position from arrayType.
    /// </summary>
    public void WriteObject(int column, Cell2 value)
    {
        currentRow[column] = value.GetValueOf(context);
    }
    public void WriteRange(int column, int sourceRow, int sourceColumn)
    {
        currentRow[column] = arrayType.GetItemValue(sourceRow, sourceColumn, context);
    }
    /// <summary>
    /// Fills part of the current row with the lazily computed default value.
    /// </summary>
    public void Fill(int start, int end)
    {
        if (defaultValue == null)
        {
            defaultValue = arrayType.GetBounds().GetValueOf(context);
        }
        ArrayHelper.Fill(currentRow, start, end, defaultValue);
    }
    public void Copy(int rowIndex, int columnCount)
    {
        if (defaultRow == null)
        {
            if (defaultValue == null)
            {
                defaultValue = arrayType.GetBounds().GetValueOf(context);
            }
            defaultRow = new object[checked((columnCount - 1 + 1))];
            ArrayHelper.Fill(defaultRow, 0, unchecked(defaultRow.Length), defaultValue);
        }
        rows[rowIndex] = defaultRow;
    }
    public void FillRange(int start, int end, int columnCount)
    {
        if (defaultRow == null)
        {
            if (defaultValue == null)
            {
                defaultValue = arrayType.GetBounds().GetValueOf(context);
            }
            defaultRow = new object[checked((columnCount - 1 + 1))];
            ArrayHelper.Fill(defaultRow, 0, unchecked(defaultRow.Length), defaultValue);
        }
        object[][] array = rows;
        ArrayHelper.Fill(array, start, end, defaultRow);
    }
    /// <summary>
    /// Returns the rows array itself as an object, not a copy.
    /// </summary>
    public object ReadValue()
    {
        return rows;
    }
}

internal sealed class FlagPair
{
    internal bool primary;

    internal bool secondary;

    /// <summary>
    /// Both flags start true; CopyFrom overwrites both from another instance.
    /// </summary>
    internal FlagPair()
    {
        secondary = true;
        primary = true;
    }

    public bool GetPrimary()
    {
        bool result = primary;
        return result;

    }

    public void SetPrimary(bool value)
    {
        primary = value;

    }

    public bool GetSecondary()
    {
        bool result = secondary;
        return result;

    }

    public void SetSecondary(bool value)
    {
        secondary = value;

    }

    internal void CopyFrom(FlagPair other)
    {
        secondary = other.secondary;
        primary = other.primary;
    }
}
/// <summary>
/// A fluent builder in which each With method sets one field and returns the same builder. Unset
/// fields keep ResourceKeys.DefaultFirstId, ResourceKeys.DefaultSecondId and false.
/// </summary>
internal sealed class PairBuilder
{
    private bool flag;

    private ObjectIdentifier first = ResourceKeys.DefaultFirstId;

    private ObjectIdentifier second = ResourceKeys.DefaultSecondId;
    public PairBuilder()
    {
    }
    /// <summary>
    /// Build leaves the fields unchanged, so further calls return pairs with the same values.
    /// </summary>
    public PartPair Build()
    {
        PartPair result = new PartPair(first, second, flag);
        return result;

    }

    public PairBuilder WithSecond(ObjectIdentifier value)
    {
        second = value;
        return this;
    }

    public PairBuilder WithFirst(ObjectIdentifier value)
    {
        first = value;
        return this;
    }

    public PairBuilder WithFlag(bool value)
    {
        flag = value;
        return this;
    }
}
