/*
 * Finds cells across every sheet of a workbook by their value and rewrites them. It replaces
 * boolean or integer values with a new value, and replaces text inside formulas, strings and
 * displayed numbers under the configured match options. It turns string cells that equal a given
 * text into integers or doubles, and expands a marker string into a run of values or a whole
 * DataTable. Every method walks the sheets from index 0 to Count - 1, then rows, then cells. The
 * int-returning methods return how many matching cells they changed, except that FillStrings
 * returns 0 when it meets a null value. When a fill method writes into a neighbouring cell that
 * has no stored format, that cell takes the anchor cell's format.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class CellWriter
{
    /// <summary>
    /// Only ever read after construction; each method indexes its sheets directly and reaches the
    /// cells through opj().
    /// </summary>
    [TrackedAttribute]
    private Workbook3 workbook;

    /// <summary>
    /// Consulted only by ReplaceText; every other method matches with plain string or value
    /// equality and ignores these options.
    /// </summary>
    private MatchOptions options;

    /// <summary>
    /// Sets ahka(true) by default, so ReplaceText keeps case: it adds IgnoreCase, or upper-cases
    /// the search text, only when ahka() is false.
    /// </summary>
    internal CellWriter(Workbook3 workbook)
    {
        this.workbook = workbook;
        options = new MatchOptions();
        options.ahka(true);
    }

    internal CellWriter(Workbook3 workbook, MatchOptions options)
    {
        this.workbook = workbook;
        this.options = options;
    }

    /// <summary>
    /// Only cells whose stored kind is Bool and whose value equals find are changed. The same value
    /// object goes to SetValue for every match, so each replaced cell gets whatever kind SetValue
    /// produces for it.
    /// </summary>
    internal int ReplaceBoolValues(bool find, object value)
    {
        int count = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akts == ValueKind11.Bool && cell.GetBool() == find)
                    {
                        cell.SetValue(value);
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The cell's own akuc() check picks which cells are read with GetInt, so cells of other kinds
    /// are never compared with find.
    /// </summary>
    internal int ReplaceIntValues(int find, object value)
    {
        int count = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akuc() && cell.GetInt() == find)
                    {
                        count++;
                        cell.SetValue(value);
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Picks one of four matching modes, in this order: ahkc() treats find as a regular expression;
    /// ahkb() requires the whole cell text to match and replaces all of it; ahka() does an ordinal
    /// substring Replace; otherwise it scans for find in the upper-cased text. A cell is counted
    /// and written only when its text actually changed, or, in whole-text mode, when it matched.
    /// </summary>
    internal int ReplaceText(string find, string replacement)
    {
        int count = 0;
        Regex regex = null;
        // The regex is built once, before any sheet is scanned; an invalid pattern throws here and
        // no cell has been touched yet.
        if (options.ahkc())
        {
            RegexOptions regexOptions = RegexOptions.None;
            if (!options.ahka())
            {
                regexOptions |= RegexOptions.IgnoreCase;
            }
            regex = new Regex(find, regexOptions);
        }
        else if (!options.ahka())
        {
            // Upper-cased once here, so the fallback scan below can search text.ToUpper() without
            // ToUpper being called on find for every cell.
            find = find.ToUpper();
        }
        for (int i = 0; i < workbook.Count; i++)
        {
            foreach (CellEditor cell in workbook[i].opj())
            {
                bool parse = false;
                string text = null;
                if (cell.IsFormulaCurrent())
                {
                    // Table and array formulas are skipped entirely and are never counted.
                    if (cell.IsTableFormulaInternal() || cell.IsArrayFormulaInternal())
                    {
                        continue;
                    }
                    text = cell.GetFormulaText();
                }
                else
                {
                    CellKind3 kind = cell.GetValueType();
                    // Numbers and dates are matched on their displayed text, and parse is set so
                    // the replaced text can be read back as a value. Cells of any other kind leave
                    // text null and are skipped.
                    if (kind == CellKind3.Numeric || kind == CellKind3.DateTime)
                    {
                        text = cell.GetDisplayText();
                        parse = true;
                    }
                    else if (kind == CellKind3.String)
                    {
                        text = cell.GetDisplayText();
                    }
                }
                if (text == null)
                {
                    continue;
                }
                string result = null;
                if (options.ahkc())
                {
                    result = regex.Replace(text, replacement);
                    // Regex.Replace returns unchanged content when nothing matches, so an equal
                    // result means "no match" and the cell is not counted.
                    if (result == text)
                    {
                        result = null;
                    }
                }
                else if (options.ahkb())
                {
                    // In whole-text mode the replacement takes over the whole cell, however the
                    // text was cased.
                    if (StringHelpers.CompareWithCase(text, find, !options.ahka()))
                    {
                        result = replacement;
                    }
                }
                else if (options.ahka())
                {
                    result = text.Replace(find, replacement);
                    if (result == text)
                    {
                        result = null;
                    }
                }
                else
                {
                    string upperText = text.ToUpper();
                    int index = upperText.IndexOf(find);
                    if (index > -1)
                    {
                        // Only an initial capacity. When the replacement is longer, the capacity
                        // is the text length plus four times the difference, so text 10 and
                        // replacement 13 gives 10 + 12 = 22. When the replacement is shorter, it
                        // is the text length plus the negative difference, so text 10 and
                        // replacement 3 gives 3.
                        StringBuilder builder = new StringBuilder(text.Length + ((replacement.Length > text.Length) ? (replacement.Length - text.Length << 2) : (replacement.Length - text.Length)));
                        int start = 0;
                        // Positions found in upperText are used to copy from the original text, so
                        // the unmatched parts keep their case. For text "abcAbc", find "B" and
                        // replacement "x": index 1, so it appends "a" and "x"; start moves to 2
                        // and index to 4, so it appends "cA" and "x"; start moves to 5, no further
                        // match is found, and it appends "c", giving "axcAxc".
                        while (true)
                        {
                            if (index > start)
                            {
                                builder.Append(text, start, index - start);
                            }
                            builder.Append(replacement);
                            start = index + find.Length;
                            // A match that ends exactly at the end of the text leaves no tail to
                            // copy.
                            if (start >= text.Length)
                            {
                                break;
                            }
                            index = upperText.IndexOf(find, start);
                            if (index < 0)
                            {
                                builder.Append(text, start, text.Length - start);
                                break;
                            }
                        }
                        result = builder.ToString();
                    }
                }
                if (result != null)
                {
                    count++;
                    // Formula cells get new formula text; value cells are re-entered as text,
                    // parsed only when the original was a number or date.
                    if (cell.IsFormulaCurrent())
                    {
                        cell.SetFormulaText(result);
                    }
                    else
                    {
                        cell.SetTextWithParsing(result, parse);
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Walks each sheet with a SelectionScanner over the stored cell values rather than through
    /// cell editors. A string cell whose text is exactly equal to text (ordinal, case-sensitive) is
    /// converted in place to the integer value.
    /// </summary>
    internal int ReplaceIntCells(string text, int value)
    {
        int count = 0;
        IItemStore store = workbook.bctj;
        // Read once for the whole workbook. When it is on, each sheet's undo log records every
        // converted cell, and the scanner is built with 5 instead of 4 as its last argument.
        bool trackChanges = workbook.bcwg().apni().bspy().caid();
        for (int i = 0; i < workbook.Count; i++)
        {
            Worksheet2 cells = workbook[i].opj();
            UndoLog undoLog = null;
            SelectionScanner scanner;
            if (trackChanges)
            {
                undoLog = cells.aier.bqrg;
                scanner = new SelectionScanner(cells, true, 5);
            }
            else
            {
                scanner = new SelectionScanner(cells, true, 4);
            }
            while (scanner.ldf())
            {
                CellValue2 cell = scanner.ldq();
                if (cell.akts != ValueKind11.String)
                {
                    continue;
                }
                // The reference is taken from the cell before NumericEncoder rewrites the cell, so
                // it can still be removed from the store afterwards.
                CellStyleRef stringRef = (CellStyleRef)cell.aktt;
                if (!(stringRef.bjzw == text))
                {
                    continue;
                }
                count++;
                // Releases the cell's string from the workbook's item store, since the cell no
                // longer refers to it once it holds a number.
                store.Remove(stringRef);
                NumericEncoder.StoreInteger((long)value, cell);
                // Writes the re-encoded value back at the scanner's current position; without this
                // the change stays only in the local copy.
                scanner.ldm().rxr(scanner.ldp(), cell);
                if (trackChanges)
                {
                    undoLog.wfv(scanner.ldn(), (int)cell.aktq);
                }
                // Called once after each converted cell, after its value has been stored and
                // logged.
                scanner.bxml();
            }
        }
        return count;
    }

    /// <summary>
    /// Identical walk and bookkeeping to ReplaceIntCells; the only difference is that the cell is
    /// encoded with StoreDouble.
    /// </summary>
    internal int ReplaceDoubleCells(string text, double value)
    {
        int count = 0;
        IItemStore store = workbook.bctj;
        bool trackChanges = workbook.bcwg().apni().bspy().caid();
        for (int i = 0; i < workbook.Count; i++)
        {
            Worksheet2 cells = workbook[i].opj();
            UndoLog undoLog = null;
            SelectionScanner scanner;
            if (trackChanges)
            {
                undoLog = cells.aier.bqrg;
                scanner = new SelectionScanner(cells, true, 5);
            }
            else
            {
                scanner = new SelectionScanner(cells, true, 4);
            }
            while (scanner.ldf())
            {
                CellValue2 cell = scanner.ldq();
                if (cell.akts != ValueKind11.String)
                {
                    continue;
                }
                CellStyleRef stringRef = (CellStyleRef)cell.aktt;
                if (!(stringRef.bjzw == text))
                {
                    continue;
                }
                count++;
                store.Remove(stringRef);
                NumericEncoder.StoreDouble(value, cell);
                scanner.ldm().rxr(scanner.ldp(), cell);
                if (trackChanges)
                {
                    undoLog.wfv(scanner.ldn(), (int)cell.aktq);
                }
                scanner.bxml();
            }
        }
        return count;
    }

    /// <summary>
    /// Each cell whose string equals reg receives values[0], and the rest of the array spills into
    /// the cells below it (bTransposed) or to its right. For an anchor at row 3, column 2 with four
    /// values, rows 4–6 of column 2 get values[1..3] when transposed; otherwise columns 3–5 of row
    /// 3 get them. An empty array makes values[0] throw IndexOutOfRangeException.
    /// </summary>
    public int FillDoubles(string reg, double[] values, bool bTransposed)
    {
        int num = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            Worksheet2 sheet = workbook[i].opj();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akts != ValueKind11.String || !(((CellStyleRef)cell.Cell.aktt).bjzw == reg))
                    {
                        continue;
                    }
                    num++;
                    cell.SetNumber(values[0]);
                    // Read from the anchor after its value is written; only neighbours whose
                    // stored format is -1 receive this style.
                    int styleIndex = cell.GetStoredFormat();
                    if (bTransposed)
                    {
                        int firstRow = cell.GetRow() + 1;
                        int column = cell.GetColumn();
                        for (int l = firstRow; l < firstRow + values.Length - 1; l++)
                        {
                            // Rows above 16384 are skipped rather than ending the loop, so the
                            // values meant for them are silently dropped.
                            if (l <= 16384)
                            {
                                cell = sheet.aifr(l, column, false);
                                cell.SetNumber(values[l - firstRow + 1]);
                                if (cell.GetStoredFormat() == -1)
                                {
                                    cell.SetStyleIndex(styleIndex);
                                }
                            }
                        }
                    }
                    else
                    {
                        int rowIndex = cell.GetRow();
                        // An anchor in column 255 or beyond gets only values[0].
                        if (cell.GetColumn() < 255)
                        {
                            // The byte cast keeps the value, because the column is below 255 and
                            // adding 1 gives at most 255.
                            int firstColumn = (byte)(cell.GetColumn() + 1);
                            for (int l = firstColumn; l < firstColumn + values.Length - 1; l++)
                            {
                                if (l <= 255)
                                {
                                    cell = sheet.aifr(rowIndex, l, false);
                                    cell.SetNumber(values[l - firstColumn + 1]);
                                    if (cell.GetStoredFormat() == -1)
                                    {
                                        cell.SetStyleIndex(styleIndex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Same layout rules as FillDoubles: values[0] goes into the anchor and the rest spill down or
    /// right, but each value is written with SetInteger.
    /// </summary>
    public int FillInts(string text, int[] values, bool transposed)
    {
        int num = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            Worksheet2 sheet = workbook[i].opj();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akts == ValueKind11.String && ((CellStyleRef)cell.Cell.aktt).bjzw == text)
                    {
                        num++;
                        cell.SetInteger(values[0]);
                        int styleIndex = cell.GetStoredFormat();
                        if (transposed)
                        {
                            int firstRow = cell.GetRow() + 1;
                            int column = cell.GetColumn();
                            for (int l = firstRow; l < firstRow + values.Length - 1; l++)
                            {
                                if (l <= 16384)
                                {
                                    cell = sheet.aifr(l, column, false);
                                    cell.SetInteger(values[l - firstRow + 1]);
                                    if (cell.GetStoredFormat() == -1)
                                    {
                                        cell.SetStyleIndex(styleIndex);
                                    }
                                }
                            }
                            // Skips the horizontal spill once the vertical one is done.
                            continue;
                        }
                        int rowIndex = cell.GetRow();
                        if (cell.GetColumn() < 255)
                        {
                            int firstColumn = (byte)(cell.GetColumn() + 1);
                            for (int l = firstColumn; l < firstColumn + values.Length - 1; l++)
                            {
                                if (l <= 255)
                                {
                                    cell = sheet.aifr(rowIndex, l, false);
                                    cell.SetInteger(values[l - firstColumn + 1]);
                                    if (cell.GetStoredFormat() == -1)
                                    {
                                        cell.SetStyleIndex(styleIndex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Same layout as FillInts, but writes text.
    /// </summary>
    internal int FillStrings(string text, string[] values, bool transposed)
    {
        int num = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            Worksheet2 sheet = workbook[i].opj();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akts != ValueKind11.String || !(((CellStyleRef)cell.Cell.aktt).bjzw == text))
                    {
                        continue;
                    }
                    num++;
                    // A null value, here or at any later position, makes the method return 0 at
                    // once, dropping the count. Cells already written in this or earlier matches
                    // keep their new text.
                    if (values[0] == null)
                    {
                        return 0;
                    }
                    cell.SetText(values[0]);
                    int styleIndex = cell.GetStoredFormat();
                    if (transposed)
                    {
                        int firstRow = cell.GetRow() + 1;
                        int column = cell.GetColumn();
                        for (int l = firstRow; l < firstRow + values.Length - 1; l++)
                        {
                            if (l <= 16384)
                            {
                                cell = sheet.aifr(l, column, false);
                                if (values[l - firstRow + 1] == null)
                                {
                                    return 0;
                                }
                                cell.SetText(values[l - firstRow + 1]);
                                if (cell.GetStoredFormat() == -1)
                                {
                                    cell.SetStyleIndex(styleIndex);
                                }
                            }
                        }
                        continue;
                    }
                    int rowIndex = cell.GetRow();
                    if (cell.GetColumn() < 255)
                    {
                        int firstColumn = (byte)(cell.GetColumn() + 1);
                        for (int l = firstColumn; l < firstColumn + values.Length - 1; l++)
                        {
                            if (l <= 255)
                            {
                                cell = sheet.aifr(rowIndex, l, false);
                                if (values[l - firstColumn + 1] == null)
                                {
                                    return 0;
                                }
                                cell.SetText(values[l - firstColumn + 1]);
                                if (cell.GetStoredFormat() == -1)
                                {
                                    cell.SetStyleIndex(styleIndex);
                                }
                            }
                        }
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Every cell whose string equals text becomes the top-left corner of a copy of the table. The
    /// anchor cell itself is overwritten by row 0, column 0 unless that value is null.
    /// </summary>
    internal int FillFromTable(string text, DataTable table)
    {
        int num = 0;
        for (int i = 0; i < workbook.Count; i++)
        {
            RowCollection2 rows = workbook[i].opj().aify();
            for (int j = 0; j < rows.GetRowCount(); j++)
            {
                Row row = rows.GetRow(j);
                for (int k = 0; k < row.GetCellCount(); k++)
                {
                    CellEditor cell = row.GetCell(k);
                    if (cell.Cell.akts == ValueKind11.String && ((CellStyleRef)cell.Cell.aktt).bjzw == text)
                    {
                        WriteTable(cell, table);
                        num++;
                    }
                }
            }
        }
        return num;
    }

    private void WriteTable(CellEditor anchor, DataTable table)
    {
        int firstRow = anchor.GetRow();
        int firstColumn = anchor.GetColumn();
        // Rows are capped at 65535 - firstRow and columns at 255 - firstColumn. An anchor at row
        // 65530 with a 10-row table writes 5 rows; an anchor at column 250 with 10 columns writes
        // 5 columns.
        int rowCount = (table.Rows.Count <= 65535 - firstRow) ? table.Rows.Count : (65535 - firstRow);
        int columnCount = (table.Columns.Count <= 255 - firstColumn) ? table.Columns.Count : (255 - firstColumn);
        Worksheet2 sheet = anchor.Context;
        for (int i = 0; i < rowCount; i++)
        {
            DataRow dataRow = table.Rows[i];
            for (int j = 0; j < columnCount; j++)
            {
                DataColumn dataColumn = table.Columns[j];
                // Null fields are skipped, so the sheet's existing content stays in those
                // positions.
                if (dataRow.IsNull(dataColumn))
                {
                    continue;
                }
                CellEditor cell = sheet.aifr(firstRow + i, firstColumn + j, false);
                object obj = dataRow[dataColumn];
                switch (Type.GetTypeCode(obj.GetType()))
                {
                    case TypeCode.Empty:
                    case TypeCode.DBNull:
                        break;
                    case TypeCode.Boolean:
                        cell.SetBoolean((bool)obj);
                        break;
                    case TypeCode.Byte:
                        cell.SetInteger((int)(byte)obj);
                        break;
                    case TypeCode.Int16:
                        cell.SetInteger((int)(short)obj);
                        break;
                    case TypeCode.Int32:
                        cell.SetInteger((int)obj);
                        break;
                    case TypeCode.SByte:
                        cell.SetInteger((int)(sbyte)obj);
                        break;
                    case TypeCode.UInt16:
                        cell.SetInteger((int)(ushort)obj);
                        break;
                    case TypeCode.Decimal:
                        cell.SetNumber((double)(decimal)obj);
                        break;
                    case TypeCode.Double:
                        cell.SetNumber((double)obj);
                        break;
                    case TypeCode.Single:
                        cell.SetNumber((double)(float)obj);
                        break;
                    case TypeCode.Char:
                        // A char is stored as its numeric code, so 'A' becomes the integer 65.
                        cell.SetInteger((int)(char)obj);
                        break;
                    case TypeCode.String:
                        cell.SetText((string)obj);
                        break;
                    case TypeCode.UInt32:
                        // Values above 536870911 are written as a double and smaller ones as an
                        // integer. For example, 600000000 goes through SetNumber and 42 through
                        // SetInteger.
                        if ((uint)obj > 536870911u)
                        {
                            cell.SetNumber((double)(uint)obj);
                        }
                        else
                        {
                            cell.SetInteger((int)(uint)obj);
                        }
                        break;
                    case TypeCode.UInt64:
                        if ((ulong)obj > 536870911uL)
                        {
                            cell.SetNumber((double)(ulong)obj);
                        }
                        else
                        {
                            cell.SetInteger((int)(ulong)obj);
                        }
                        break;
                    case TypeCode.Int64:
                        // The same threshold on the positive side. Negative values become integers
                        // down to int.MinValue; anything lower is written as a double.
                        if ((long)obj > 536870911L || (long)obj < int.MinValue)
                        {
                            cell.SetNumber((double)(long)obj);
                        }
                        else
                        {
                            cell.SetInteger((int)(long)obj);
                        }
                        break;
                    case TypeCode.DateTime:
                        {
                            cell.SetDate((DateTime)obj);
                            // After the date is written, its style gets the format number 14, but
                            // only when both its bmkv() value is 0 and its bmkz() text is empty.
                            // The style is then applied back to the cell.
                            CellFormat7 style = cell.CreateStyle();
                            if (style.bmkv() == 0 && (style.bmkz() == null || style.bmkz() == string.Empty))
                            {
                                style.bmkb(14);
                            }
                            cell.ApplyStyleInternal(style);
                            break;
                        }
                    default:
                        // Any other type, such as Guid or TimeSpan, is written as its ToString
                        // text.
                        cell.SetText(obj.ToString());
                        break;
                }
            }
        }
    }
}
