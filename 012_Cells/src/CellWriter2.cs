/*
 * Static helpers that build a one-cell editor, write values into cells and release string-store
 * and formula entries that cells refer to. When a cell's kind is Formula, written values go into
 * the formula's result and the cell keeps its Formula kind. The three range helpers walk a range
 * of slots and remove the string or formula entry that each String or Formula slot points at. They
 * stop early once both the book's string store and the sheet's formula collection are empty, then
 * return a figure computed by the source or buffer.
 */
using System;

internal sealed class CellWriter2
{
    /// <summary>
    /// Builds a new NodeList and RowCollection2 for this call, appends one row node whose Index is
    /// row, adds a single cell at column and wraps that cell in a CellEditor.
    /// </summary>
    public static CellEditor CreateEvaluator(Worksheet2 sheet, int row, int column)
    {
        IMatrixSource source = new NodeList(1, 1, sheet.GetBook().Strings, new CellCollection3(sheet.workbook));
        RowCollection2 rows = new RowCollection2(sheet, source);

        BorderInfo info = new BorderInfo();
        info.Index = row;
        // Append returns the new node's index, and GetNode turns that index into the row's
        // storage.
        Row dataRow = new Row(sheet, rows, source.GetNode(source.Append(-1, info, 1)), false);

        CellValue2 cell = new CellValue2();
        // The column is cast to short, so it must fit in a short to survive unchanged.
        cell.Column = (short)column;
        int index = dataRow.Data.Add(-1, cell);

        return new CellEditor(dataRow, index, cell, false);
    }

    /// <summary>
    /// A Formula cell keeps its kind and only its cached result changes; any other cell has both
    /// kind and value replaced.
    /// </summary>
    public static void SetCellValue(CellValue2 cell, ValueKind11 kind, object value)
    {
        if (cell.Kind == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)cell.Value;
            formula.ResultKind = kind;
            formula.ResultValue = value;
        }
        else
        {
            cell.Kind = kind;
            cell.Value = value;
        }
    }

    /// <summary>
    /// A plain cell stores the value returned by strings.FindName for the text, while a formula
    /// result keeps the raw text.
    /// </summary>
    public static void SetCellString(CellValue2 cell, string text, IItemStore strings)
    {
        if (cell.Kind == ValueKind11.Formula)
        {
            FormulaCell2 formula = (FormulaCell2)cell.Value;
            formula.ResultKind = ValueKind11.String;
            formula.ResultValue = text;
        }
        else
        {
            cell.Kind = ValueKind11.String;
            cell.Value = strings.FindName(text);
        }
    }

    public static void ThrowInvalidName(string name)
    {
        // The message is the name placed between two pooled strings.
        throw new FormulaException(ErrorKind.InvalidName, StringPool.Lookup(-187726497) + name + StringPool.Lookup(-187726569));
    }

    /// <summary>
    /// A null format resets the slot with Swap(index, -1). Otherwise the format is given the
    /// sheet's book as owner if it has none, and the slot takes the index returned when the format
    /// is added to the book's formats.
    /// </summary>
    public static void SetCellFormula(ValueBuffer buffer, int index, Worksheet2 sheet, CellFormat7 format)
    {
        if (format == null)
        {
            buffer.Swap(index, -1);
            return;
        }

        if (format.GetOwner() == null)
        {
            format.SetOwner(sheet.GetBook());
        }

        buffer.Swap(index, sheet.GetBook().GetFormats().AddFormat(format));
    }

    /// <summary>
    /// Releases what a cell holds: a String cell's value, cast to CellStyleRef, is removed from the
    /// book's strings. A Formula cell's FormulaIndex entry is removed from the sheet's cells, and
    /// other kinds are left alone.
    /// </summary>
    public static void NotifyCell(Worksheet2 sheet, CellValue2 cell)
    {
        ValueKind11 kind = cell.Kind;
        if (kind == ValueKind11.String)
        {
            IItemStore strings = sheet.GetBook().Strings;
            CellStyleRef style = (CellStyleRef)cell.Value;
            strings.Remove(style);
        }
        else
        {
            if (kind != ValueKind11.Formula)
            {
                return;
            }

            CellCollection3 cells = sheet.cells;
            int formulaIndex = ((FormulaCell2)cell.Value).FormulaIndex;
            cells.RemoveAt(formulaIndex);
        }
    }

    public static int CountFormulaValues(Worksheet2 sheet, IMatrixSource source, int start, int end)
    {
        IItemStore strings = sheet.GetBook().Strings;
        CellCollection3 cells = sheet.cells;
        // The two flags let the walk stop once there is nothing left to remove.
        bool noStrings = strings.GetSize() < 1;
        bool noFormulas = cells.Count < 1;

        if (noStrings && noFormulas)
        {
            // Fast path: with both stores empty, no slot needs visiting.
            return source.PositionOf(start, end);
        }

        Cursor rows = source.ResolveRange(start, end, false);
        if (rows == null)
        {
            // An unresolvable range returns 0 without calling PositionOf.
            return 0;
        }

        int rowIndex;
        while ((rowIndex = rows.Next()) >= 0)
        {
            ValueBuffer buffer = source.GetNode(rowIndex);
            // Empty rows have no slots to inspect.
            if (buffer.Count() <= 0)
            {
                continue;
            }

            Cursor cursor = buffer.GetFullRange();
            int position;
            while ((position = cursor.Next()) >= 0)
            {
                ValueKind11 kind = buffer.GetHandle(position);
                if (kind == ValueKind11.String)
                {
                    // For String and Formula slots, GetLength gives the index of the entry to
                    // remove.
                    strings.RemoveAt(buffer.GetLength(position));
                    noStrings = strings.GetSize() < 1;
                    if (noStrings && noFormulas)
                    {
                        return source.PositionOf(start, end);
                    }
                }
                else if (kind == ValueKind11.Formula)
                {
                    cells.RemoveAt(buffer.GetLength(position));
                    noFormulas = cells.Count < 1;
                    if (noFormulas && noStrings)
                    {
                        return source.PositionOf(start, end);
                    }
                }
            }
        }

        // Every path except the null-cursor case ends with the same PositionOf(start, end) result.
        return source.PositionOf(start, end);
    }

    /// <summary>
    /// Same walk as CountFormulaValues over one buffer's range; break replaces the early return,
    /// and the result is buffer.PositionOf(start, end).
    /// </summary>
    public static int CountMatchingValues(Worksheet2 sheet, ValueBuffer buffer, int start, int end)
    {
        IItemStore strings = sheet.GetBook().Strings;
        CellCollection3 cells = sheet.cells;
        bool noStrings = strings.GetSize() < 1;
        bool noFormulas = cells.Count < 1;

        if (noStrings && noFormulas)
        {
            return buffer.PositionOf(start, end);
        }

        Cursor cursor = buffer.ResolveRange(start, end, false);
        if (cursor == null)
        {
            return 0;
        }

        int position;
        while ((position = cursor.Next()) >= 0)
        {
            ValueKind11 kind = buffer.GetHandle(position);
            if (kind == ValueKind11.String)
            {
                strings.RemoveAt(buffer.GetLength(position));
                noStrings = strings.GetSize() < 1;
                if (noStrings && noFormulas)
                {
                    break;
                }
            }
            else if (kind == ValueKind11.Formula)
            {
                cells.RemoveAt(buffer.GetLength(position));
                noFormulas = cells.Count < 1;
                if (noFormulas && noStrings)
                {
                    break;
                }
            }
        }

        return buffer.PositionOf(start, end);
    }

    /// <summary>
    /// Like CountMatchingValues, but the range comes from FindRangeBounded and the result from
    /// CountBetween(start, end).
    /// </summary>
    public static int CountMatchingRange(Worksheet2 sheet, ValueBuffer buffer, int start, int end)
    {
        IItemStore strings = sheet.GetBook().Strings;
        CellCollection3 cells = sheet.cells;
        bool noStrings = strings.GetSize() < 1;
        bool noFormulas = cells.Count < 1;

        if (noStrings && noFormulas)
        {
            return buffer.CountBetween(start, end);
        }

        Cursor cursor = buffer.FindRangeBounded(start, end, false);
        if (cursor == null)
        {
            return 0;
        }

        int position;
        while ((position = cursor.Next()) >= 0)
        {
            ValueKind11 kind = buffer.GetHandle(position);
            if (kind == ValueKind11.String)
            {
                strings.RemoveAt(buffer.GetLength(position));
                noStrings = strings.GetSize() < 1;
                if (noStrings && noFormulas)
                {
                    break;
                }
            }
            else if (kind == ValueKind11.Formula)
            {
                cells.RemoveAt(buffer.GetLength(position));
                noFormulas = cells.Count < 1;
                if (noFormulas && noStrings)
                {
                    break;
                }
            }
        }

        return buffer.CountBetween(start, end);
    }

    /// <summary>
    /// Removes the string or formula entry behind the slot at index, if any, then calls
    /// SetCursorRange(index, 1) on that slot.
    /// </summary>
    public static void ClearCell(Worksheet2 sheet, ValueBuffer buffer, int index)
    {
        ValueKind11 kind = buffer.GetHandle(index);
        if (kind == ValueKind11.String)
        {
            sheet.GetBook().Strings.RemoveAt(buffer.GetLength(index));
        }
        else if (kind == ValueKind11.Formula)
        {
            sheet.cells.RemoveAt(buffer.GetLength(index));
        }

        buffer.SetCursorRange(index, 1);
    }
}
