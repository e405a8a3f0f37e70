/*
 * Stores a 16-bit column value, describes an array node, inserts grouped subtotal rows into a
 * worksheet range, and assembles a nested document structure through a fluent builder. For
 * subtotals, ConflictBlockWriter.Rewrite turns its area-relative arguments into absolute positions
 * and may strip earlier total rows. It then hands off to one of two layout writers. Each walks the
 * range and, at every change of the group key, inserts a bold label row whose formulas are built
 * from a pooled prefix, a function number and a column range, then outlines the group. The row
 * cursor and range bounds are fields that every step reads and moves. PipelineBuilder gathers
 * parts through chained setters whose guards keep most output modes apart, and Build combines them
 * in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Column definition holding one short value; text comes from ColorCodec.ShortToText, and display
/// text is that same text.
/// </summary>
internal sealed class ShortLiteral : ColumnDef
{

    internal short shortValue;

    internal ShortLiteral(short value)
    {
        shortValue = value;
    }

    [SpecialName]
    internal override object ObjectValue()
    {
        return shortValue;
    }

    [SpecialName]
    internal override string Text()
    {
        return ColorCodec.ShortToText(shortValue);
    }

    [SpecialName]
    internal override ValueKind6 Kind()
    {
        return ValueKind6.Short;
    }

    [SpecialName]
    internal override short ShortValue()
    {
        return shortValue;
    }

    [SpecialName]
    internal override string DisplayText()
    {
        return Text();
    }

    /// <summary>
    /// The base copy runs first, then the value is read through the source's ShortValue accessor
    /// rather than a field, so any ColumnDef overriding ShortValue can be copied from.
    /// </summary>
    internal override void CopyFrom(ColumnDef value)
    {
        base.CopyFrom(value);
        shortValue = value.ShortValue();
    }

    /// <summary>
    /// The base comparison runs first, so the short values are compared only for definitions the
    /// base already treats as equal.
    /// </summary>
    internal override bool IsEqualTo(ColumnDef value)
    {
        if (!base.IsEqualTo(value))
        {
            return false;
        }
        return shortValue == value.ShortValue();
    }
}

/// <summary>
/// Node whose category is always Array; construction sets only the index, context and a default
/// scope, leaving the counts at 0 and Items null until a caller assigns them.
/// </summary>
internal sealed class ArrayNode : Node
{

    internal int RowCount;

    internal int ColumnCount;

    internal Scope NodeScope;

    internal List<Item> Items;

    internal ArrayNode(NodeContext context, int index)
    {
        Index = index;
        Context = context;
        NodeScope = default(Scope);
    }

    [SpecialName]
    internal override NodeCategory Category()
    {
        return NodeCategory.Array;
    }
}

/// <summary>
/// Writes group total rows into a worksheet range. Sheet calls use 0-based row indices while
/// formula text uses 1-based row numbers, which is why formula row numbers below are shifted by one
/// or two.
/// </summary>
internal sealed class ConflictBlockWriter
{

    /// <summary>
    /// Working copy of the target area; EndRow grows and shrinks as rows are inserted and deleted,
    /// and loops re-read it on every pass.
    /// </summary>
    private CellRange6 range;

    private ColumnInfo functionType;

    /// <summary>
    /// Columns that receive total formulas: relative to the area when passed to Rewrite, converted
    /// there in place to absolute sheet indices.
    /// </summary>
    private int[] totalColumns;

    private bool replace;

    private bool pageBreaks;

    private bool summaryBelow;

    private bool groupRows;

    /// <summary>
    /// Row cursor shared by Rewrite, RemoveSubtotalRows and both layout writers; each loop resets
    /// it, and code after a loop relies on where the loop left it.
    /// </summary>
    private int row;

    private int groupByColumn;

    [TrackedAttribute]
    private Worksheet2 sheet;

    [TrackedAttribute]
    private RowCollection2 rows;

    /// <summary>
    /// Absolute column that receives each group's label text.
    /// </summary>
    private int labelColumn;

    /// <summary>
    /// Column letters in the same order as totalColumns, used to build the range references inside
    /// formulas.
    /// </summary>
    private string[] columnNames;

    /// <summary>
    /// These defaults are replaced in Rewrite by the localized total names for the chosen function.
    /// </summary>
    private string totalSuffix = StringPool.Lookup(-187720007);

    private string grandTotalText = StringPool.Lookup(-188082754);

    internal ConflictBlockWriter(Worksheet2 worksheet)
    {
        sheet = worksheet;
        rows = worksheet.GetRowCollection();
        // Outlining is switched on here and no member of this class turns it off, so every
        // grouping branch below runs.
        groupRows = true;
    }

    internal void Rewrite(CellRange6 area, int groupColumn, ColumnInfo function, int[] columns, bool replaceExisting, bool insertPageBreaks, bool summaryBelowData)
    {
        range = area;
        groupByColumn = groupColumn;
        functionType = function;
        totalColumns = columns;
        replace = replaceExisting;
        pageBreaks = insertPageBreaks;
        summaryBelow = summaryBelowData;
        AnnotationSettings settings = sheet.GetWorkbook().GetSettings().GetGlobalization().GetSubtotalSettings();
        totalSuffix = settings.GetTotalName(function);
        grandTotalText = settings.GetGrandTotalName(function);
        // The label goes into the group column itself unless that column is also one of the total
        // columns.
        labelColumn = area.StartColumn + groupColumn;
        bool found = false;
        for (int i = columns.Length - 1; i >= 0; i--)
        {
            if (columns[i] == groupColumn)
            {
                found = true;
            }
        }
        // When the group column is also a total column, the label moves to the nearest column on
        // its left that is not a total column, scanning down to relative column 0. Example: group
        // column 2 with totals in 1 and 2 picks column 0. If no such column exists, including when
        // the group column is column 0, a new column is inserted at the area start for the label
        // and the area moves right by one.
        if (found)
        {
            found = false;
            for (int column = groupColumn - 1; column >= 0; column--)
            {
                found = true;
                for (int i = columns.Length - 1; i >= 0; i--)
                {
                    if (columns[i] == column)
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    labelColumn = area.StartColumn + column;
                    break;
                }
            }
            if (!found)
            {
                labelColumn = area.StartColumn;
                sheet.InsertColumn(area.StartColumn);
                area.StartColumn++;
                area.EndColumn++;
            }
        }
        // Letters and absolute indices use the possibly shifted StartColumn, so an inserted label
        // column is accounted for; the caller's array itself is overwritten with absolute indices.
        columnNames = new string[columns.Length];
        for (int i = 0; i < columns.Length; i++)
        {
            columnNames[i] = DateConverter3.ColumnIndexToName(columns[i] + area.StartColumn);
            columns[i] += area.StartColumn;
        }
        // Any horizontal page break at index row+1 for a row in the area is removed before
        // writing, so earlier breaks do not remain between the new groups.
        for (row = area.StartRow; row <= area.EndRow; row++)
        {
            int breakIndex = sheet.GetHorizontalPageBreaks().IndexOf(row + 1);
            if (breakIndex != -1)
            {
                sheet.GetHorizontalPageBreaks().RemoveAt(breakIndex);
            }
        }
        groupByColumn = area.StartColumn + groupColumn;
        // Replace mode resets each row's byte value to 0 and deletes every row holding a prefixed
        // formula in a total column. After a deletion EndRow shrinks and the cursor steps back, so
        // the row that moved up into this slot is checked as well.
        if (replaceExisting)
        {
            bool levelChanged = false;
            for (row = area.StartRow; row <= area.EndRow; row++)
            {
                // Rows missing from the collection come back null and are skipped.
                Row current = rows.GetCellWithOptions(row, true, false, false);
                if (current == null)
                {
                    continue;
                }
                if (current.GetByteValue() != 0)
                {
                    current.SetByteValue((byte)0);
                    levelChanged = true;
                }
                for (int i = 0; i < columns.Length; i++)
                {
                    CellEditor cell = current.RequireCell(columns[i]);
                    if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294)))
                    {
                        sheet.DeleteRow(row);
                        area.EndRow--;
                        row--;
                        break;
                    }
                }
            }
            // If any row was reset, the sheet's outline level becomes the largest byte value among
            // rows whose GetCount lies within the area; the scan stops at the first row past
            // EndRow, so it assumes the collection is ordered by that value.
            if (levelChanged)
            {
                byte maxLevel = 0;
                for (int i = 0; i < rows.GetRowCount(); i++)
                {
                    Row current = rows.GetRow(i);
                    if (current.GetCount() >= area.StartRow)
                    {
                        if (current.GetCount() > area.EndRow)
                        {
                            break;
                        }
                        if (current.GetByteValue() > maxLevel)
                        {
                            maxLevel = current.GetByteValue();
                        }
                    }
                }
                sheet.SetOutlineLevel(maxLevel);
            }
        }
        else if (RowHasSubtotal(area.StartRow))
        {
            // Without replace, a prefixed formula already present in the first row forces the
            // above layout, whatever the caller asked for.
            summaryBelowData = false;
        }
        if (summaryBelowData)
        {
            WriteSummaryBelow();
        }
        else
        {
            WriteSummaryAbove();
        }
    }

    /// <summary>
    /// Checks every column of the area, not only the total columns, for a formula starting with the
    /// same pooled prefix that both layout writers put at the start of their formulas.
    /// </summary>
    private bool HasSubtotalFormula(Row rowData)
    {
        for (int column = range.StartColumn; column <= range.EndColumn; column++)
        {
            CellEditor cell = rowData.RequireCell(column);
            if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as HasSubtotalFormula, but finds the row by index and returns false when the row
    /// does not exist.
    /// </summary>
    private bool RowHasSubtotal(int rowIndex)
    {
        Row rowData = sheet.GetRowCollection().GetCellWithOptions(rowIndex, true, false, false);
        if (rowData == null)
        {
            return false;
        }
        for (int column = range.StartColumn; column <= range.EndColumn; column++)
        {
            CellEditor cell = rowData.RequireCell(column);
            if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Deletes bottom-up so a deletion never shifts rows that are still to be checked; EndRow drops
    /// by one for each deletion.
    /// </summary>
    private void RemoveSubtotalRows()
    {
        for (row = range.EndRow; row >= range.StartRow; row--)
        {
            if (RowHasSubtotal(row))
            {
                sheet.DeleteRow(row);
                range.EndRow--;
            }
        }
    }

    /// <summary>
    /// Walks the area top-down. When the key changes, or a blank key or an existing total row ends
    /// a group, it inserts a total row at the cursor so the total sits directly below its group. A
    /// grand total row goes after everything else.
    /// </summary>
    private void WriteSummaryBelow()
    {
        bool reachedEnd = false;
        int lastGroupRow = -1;
        string value = string.Empty;
        // 0-based first row of the open group, or -1 while no group is open.
        int groupStart = -1;
        // For Count and the Product to Varp functions the total cells get their number format
        // reset; see IsResolvedMode.
        bool clearFormat = IsResolvedMode(functionType);
        // Every formula is this prefix, then a column range, then a closing parenthesis.
        string formulaPrefix = StringPool.Lookup(-188055294) + IdGenerator.GetFunctionNumber(functionType).ToString() + StringPool.Lookup(-187725979);
        // The bold style is registered once, and its index is reused for every label cell.
        CellFormat7 style = new CellFormat7(sheet.GetWorkbook());
        style.GetFont().SetBold(true);
        style.SetFontApplied(true);
        int styleIndex = sheet.GetWorkbook().AddStyle(style);
        if (replace)
        {
            RemoveSubtotalRows();
        }
        int subtotalCount = 0;
        int[] formats = null;
        for (row = range.StartRow; row <= range.EndRow; row++)
        {
            // Reset at the start of each row, so after the loop it is nonzero only when the loop
            // exits through the reachedEnd break.
            subtotalCount = 0;
            Row current = rows.GetCellWithOptions(row, true, false, false);
            if (current == null)
            {
                continue;
            }
            bool endOfGroup = false;
            bool isSubtotal = HasSubtotalFormula(current);
            string text = string.Empty;
            if (isSubtotal)
            {
                endOfGroup = true;
            }
            else
            {
                CellEditor cell = current.RequireCell(groupByColumn);
                if (cell != null && cell.GetValueType() != CellKind3.Null)
                {
                    text = cell.GetRawText();
                }
                // A blank key before any group, or while the group key is blank, is skipped; a
                // blank key after a keyed group closes that group.
                if (text == string.Empty)
                {
                    if (groupStart == -1 || value == string.Empty)
                    {
                        continue;
                    }
                    endOfGroup = true;
                }
                else
                {
                    // The first non-blank key opens the first group without writing anything.
                    if (groupStart == -1)
                    {
                        if (text != string.Empty)
                        {
                            value = text;
                            groupStart = row;
                        }
                        continue;
                    }
                    // Keys match ignoring case, so "East" and "EAST" stay in one group; value
                    // takes the latest spelling, and that spelling is what the label shows.
                    if (string.Compare(text, value, true) == 0)
                    {
                        value = text;
                        continue;
                    }
                    endOfGroup = true;
                }
            }
            if (!endOfGroup)
            {
                continue;
            }
            // The total row is inserted at the cursor, pushing the row that ended the group down
            // by one. Its range runs from 1-based row groupStart+1 to row, which is the group's
            // 0-based rows groupStart to row-1. Example: a group in rows 1 to 3 that is closed at
            // row 4 gets the range 2:4.
            if (value != string.Empty && groupStart != -1)
            {
                sheet.InsertRow(row);
                range.EndRow++;
                for (int i = 0; i < totalColumns.Length; i++)
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
                    stringBuilder.Append(columnNames[i]);
                    stringBuilder.Append(groupStart + 1);
                    stringBuilder.Append(':');
                    stringBuilder.Append(columnNames[i]);
                    stringBuilder.Append(row);
                    stringBuilder.Append(')');
                    CellEditor totalCell = sheet.GetCell(row, totalColumns[i], false);
                    totalCell.SetFormulaText(stringBuilder.ToString());
                    ClearNumberFormat(clearFormat, totalCell);
                }
                CellEditor labelCell = sheet.GetCell(row, labelColumn, false);
                labelCell.SetText(value + StringPool.Lookup(-187746057) + totalSuffix);
                labelCell.SetStyleIndex(styleIndex);
                if (groupRows)
                {
                    if (lastGroupRow != -1)
                    {
                        sheet.GroupRows(groupStart, lastGroupRow - 1, false);
                    }
                    else if (groupStart != -1 && groupStart < row)
                    {
                        sheet.GroupRows(groupStart, row - 1, false);
                    }
                }
                lastGroupRow = -1;
                if (pageBreaks && !reachedEnd)
                {
                    sheet.GetHorizontalPageBreaks().Add(row + 1, 0);
                }
                // The new key becomes the current group, and the cursor steps over the inserted
                // total to the row that ended the group.
                value = text;
                row++;
            }
            // At an existing total row, the stored formats of the total-column cells in the row
            // above are kept for the grand total, and the run of consecutive prefixed-formula rows
            // is counted.
            if (isSubtotal)
            {
                formats = new int[totalColumns.Length];
                for (int i = 0; i < totalColumns.Length; i++)
                {
                    CellEditor previous = sheet[row - 1, totalColumns[i]];
                    formats[i] = previous.GetStoredFormat();
                }
                subtotalCount = 1;
                for (row++; row <= range.EndRow; row++)
                {
                    current = rows.GetCellWithOptions(row, true, false, false);
                    if (current == null || !HasSubtotalFormula(current))
                    {
                        break;
                    }
                    subtotalCount++;
                }
                // If that run reaches the end of the area, the trailing group gets no total, the
                // cursor steps back by half the run, and the walk ends. Otherwise the cursor
                // returns to the last row of the run and no group is left open.
                if (row > range.EndRow)
                {
                    reachedEnd = true;
                    row -= subtotalCount / 2;
                    break;
                }
                row--;
                groupStart = -1;
            }
            else if (text != string.Empty)
            {
                // The row whose key ended the previous group starts the next one.
                groupStart = row;
            }
        }
        // A group still open when the walk ends gets its total at the first row past the area,
        // using the same range rule as inside the loop.
        if (!reachedEnd && groupStart != -1 && value != string.Empty)
        {
            sheet.InsertRows(row, 1);
            CellEditor labelCell = sheet.GetCell(row, labelColumn, false);
            labelCell.SetText(value + StringPool.Lookup(-187746057) + totalSuffix);
            labelCell.SetStyleIndex(styleIndex);
            if (groupRows)
            {
                sheet.GroupRows(groupStart, row - 1, false);
            }
            for (int i = 0; i < totalColumns.Length; i++)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(groupStart + 1);
                stringBuilder.Append(':');
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(row);
                stringBuilder.Append(')');
                CellEditor totalCell = sheet.GetCell(row, totalColumns[i], false);
                totalCell.SetFormulaText(stringBuilder.ToString());
                ClearNumberFormat(clearFormat, totalCell);
            }
            row++;
        }
        // The grand total's formulas start at 1-based row StartRow+1 and end at row -
        // subtotalCount/2 - 1. Formats saved from existing totals, if any, are applied to its
        // cells.
        sheet.InsertRows(row, 1);
        CellEditor grandLabel = sheet.GetCell(row, labelColumn, false);
        grandLabel.SetText(grandTotalText);
        grandLabel.SetStyleIndex(styleIndex);
        for (int i = 0; i < totalColumns.Length; i++)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
            stringBuilder.Append(columnNames[i]);
            stringBuilder.Append(range.StartRow + 1);
            stringBuilder.Append(':');
            stringBuilder.Append(columnNames[i]);
            stringBuilder.Append(row - subtotalCount / 2 - 1);
            stringBuilder.Append(')');
            CellEditor col = sheet.GetCell(row, totalColumns[i], false);
            col.SetFormulaText(stringBuilder.ToString());
            ClearNumberFormat(clearFormat, col);
            if (formats != null)
            {
                col.SetStyleIndex(formats[i]);
            }
        }
        // The whole area is outlined as one outer group unless the walk ended on existing totals;
        // a page break always follows the grand total.
        if (groupRows && !reachedEnd)
        {
            sheet.GroupRows(range.StartRow, row - 1, false);
        }
        sheet.GetHorizontalPageBreaks().Add(row + 1, 0);
    }

    /// <summary>
    /// Walks the area bottom-up and inserts each group's total directly above the group, where the
    /// key changes going upward. groupEnd holds the 0-based last row of the group being closed and
    /// grows by one with each insertion at or above it.
    /// </summary>
    private void WriteSummaryAbove()
    {
        bool stop = false;
        int subtotalRow = -1;
        string value = string.Empty;
        int groupEnd = -1;
        string formulaPrefix = StringPool.Lookup(-188055294) + IdGenerator.GetFunctionNumber(functionType).ToString() + StringPool.Lookup(-187725979);
        CellFormat7 style = new CellFormat7(sheet.GetWorkbook());
        style.GetFont().SetBold(true);
        style.SetFontApplied(true);
        int styleIndex = sheet.GetWorkbook().AddStyle(style);
        for (row = range.EndRow; row >= range.StartRow; row--)
        {
            // Rows with no cell or an empty cell in the group column are skipped, so they fall
            // inside whichever group surrounds them.
            CellEditor cell = sheet.GetRowCollection().GetCellAnchor(row, groupByColumn, true, false, false);
            if (cell == null)
            {
                continue;
            }
            if (cell.GetValueType() == CellKind3.Null)
            {
                continue;
            }
            string text = cell.GetRawText();
            if (groupEnd == -1)
            {
                value = text;
                // The first keyed row from the bottom opens the last group; since the loop starts
                // at EndRow, this expression always yields EndRow.
                groupEnd = ((row < range.EndRow) ? range.EndRow : row);
                continue;
            }
            // As in the below layout, keys are compared ignoring case.
            if (string.Compare(text, value, true) == 0)
            {
                continue;
            }
            // Without replace, a key change at a row that already holds a prefixed formula in a
            // total column is treated as an earlier total. The lowest such row is remembered, and
            // the walk moves on without inserting, except at the area's first row when the caller
            // asked for the above layout: then a total is written and the walk stops.
            if (!replace)
            {
                Row current = sheet.GetRowCollection().GetCellWithOptions(row, true, false, false);
                bool hasSubtotal = false;
                for (int i = 0; i < totalColumns.Length; i++)
                {
                    cell = current.RequireCell(totalColumns[i]);
                    if (cell != null && cell.HasFormula() && cell.GetFormulaText().StartsWith(StringPool.Lookup(-188055294)))
                    {
                        hasSubtotal = true;
                        break;
                    }
                }
                if (hasSubtotal)
                {
                    if (subtotalRow == -1)
                    {
                        subtotalRow = row;
                    }
                    if (summaryBelow || row != range.StartRow)
                    {
                        continue;
                    }
                    stop = true;
                }
            }
            // The total goes just below the row with the different key, right above the group, so
            // the group moves down one row and groupEnd grows by one. Formulas cover 1-based rows
            // insertRow+2 to groupEnd+1. Example: a change at row 4 inserts at 5, the group moves
            // from rows 5–9 to 6–10, and the range is 7:11.
            int insertRow = row + 1;
            groupEnd++;
            sheet.InsertRow(insertRow);
            range.EndRow++;
            for (int i = 0; i < totalColumns.Length; i++)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(insertRow + 2);
                stringBuilder.Append(':');
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(groupEnd + 1);
                stringBuilder.Append(')');
                sheet.GetCell(insertRow, totalColumns[i], false).SetFormulaText(stringBuilder.ToString());
            }
            CellEditor labelCell = sheet.GetCell(insertRow, labelColumn, false);
            labelCell.SetText(value + StringPool.Lookup(-187746057) + totalSuffix);
            labelCell.SetStyleIndex(styleIndex);
            // Outlining starts just below a remembered earlier total if there is one, otherwise
            // just below the new total row.
            if (groupRows)
            {
                if (subtotalRow != -1)
                {
                    sheet.GroupRows(subtotalRow + 2, groupEnd, false);
                }
                else
                {
                    sheet.GroupRows(insertRow + 1, groupEnd, false);
                }
            }
            subtotalRow = -1;
            if (pageBreaks && !stop)
            {
                sheet.GetHorizontalPageBreaks().Add(groupEnd + 1, 0);
            }
            // The row with the different key becomes the bottom row of the next group up.
            value = text;
            groupEnd = row;
            if (stop)
            {
                break;
            }
        }
        // After a full walk this lands on StartRow; after a stop it lands on the row just below
        // StartRow.
        row++;
        // The topmost group gets its total at the top of the area, with the same range rule as in
        // the loop.
        if (!stop)
        {
            groupEnd++;
            sheet.InsertRows(row, 1);
            range.EndRow++;
            CellEditor labelCell = sheet.GetCell(row, labelColumn, false);
            labelCell.SetText(value + StringPool.Lookup(-187746057) + totalSuffix);
            labelCell.SetStyleIndex(styleIndex);
            if (groupRows)
            {
                sheet.GroupRows(row + 1, groupEnd, false);
            }
            for (int i = 0; i < totalColumns.Length; i++)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(row + 2);
                stringBuilder.Append(':');
                stringBuilder.Append(columnNames[i]);
                stringBuilder.Append(groupEnd + 1);
                stringBuilder.Append(')');
                sheet.GetCell(row, totalColumns[i], false).SetFormulaText(stringBuilder.ToString());
            }
            // In replace mode a grand total row is inserted at the same index, above the top
            // group's total, covering 1-based rows StartRow+2 to EndRow+1.
            if (replace)
            {
                sheet.InsertRows(row, 1);
                range.EndRow++;
                CellEditor grandLabel = sheet.GetCell(row, labelColumn, false);
                grandLabel.SetText(grandTotalText);
                grandLabel.SetStyleIndex(styleIndex);
                for (int i = 0; i < totalColumns.Length; i++)
                {
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(formulaPrefix);
                    stringBuilder.Append(columnNames[i]);
                    stringBuilder.Append(range.StartRow + 2);
                    stringBuilder.Append(':');
                    stringBuilder.Append(columnNames[i]);
                    stringBuilder.Append(range.EndRow + 1);
                    stringBuilder.Append(')');
                    sheet.GetCell(row, totalColumns[i], false).SetFormulaText(stringBuilder.ToString());
                }
            }
        }
        // All rows from just below the area's first row to EndRow form one outer outline group,
        // and a page break follows the last group.
        if (groupRows)
        {
            sheet.GroupRows(range.StartRow + 1, range.EndRow, false);
        }
        sheet.GetHorizontalPageBreaks().Add(groupEnd + 1, 0);
    }

    /// <summary>
    /// Only when clear is true, sets number format 0 and no custom format on the cell's created
    /// style, then applies that style to the cell.
    /// </summary>
    private void ClearNumberFormat(bool clear, CellEditor cell)
    {
        if (clear)
        {
            CellFormat7 format = cell.CreateStyle();
            format.SetNumber(0);
            format.SetCustom(null);
            cell.ApplyStyleInternal(format);
        }
    }

    /// <summary>
    /// True for Count and for any function whose value lies between Product and Varp inclusive;
    /// only the below layout uses the result.
    /// </summary>
    internal static bool IsResolvedMode(ColumnInfo mode)
    {
        if (mode == ColumnInfo.Count)
        {
            return true;
        }
        if (mode >= ColumnInfo.Product && mode <= ColumnInfo.Varp)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Fluent builder: each setter returns this instance so calls chain, and nothing is assembled until
/// Build. The constructor argument becomes the first element of the inner sequence.
/// </summary>
internal sealed class PipelineBuilder
{

    private readonly BigNumber2 source;

    private Stages stages;

    private RequestBuilder requestBuilder;

    /// <summary>
    /// Options keep their order and become one nested sequence of key and value entries in Build.
    /// </summary>
    private IList options = StreamUtil.CreateArrayList();

    private FormatterStep formatter;

    private Challenge challenge;

    private char[] separators;

    private AreaReference sorter;

    private ReaderStep reader;

    /// <summary>
    /// Stays 2 unless WithReaderMode sets 3; Build reads it only when a reader is present.
    /// </summary>
    private int readerMode = 2;

    private DescribedBase defaultSink;

    private CellPair writer;

    public PipelineBuilder(BigNumber2 r)
    {
        source = r;
        stages = new Stages();
        requestBuilder = new RequestBuilder();
    }

    /// <summary>
    /// Null is ignored, so any extensions set earlier on the request builder stay in place.
    /// </summary>
    public PipelineBuilder WithHandler(ExtensionData extensions)
    {
        if (extensions != null)
        {
            requestBuilder.WithExtensions(extensions);
        }
        return this;
    }

    public PipelineBuilder WithFilter(AlternateKey key)
    {
        if (key != null)
        {
            requestBuilder.WithCertificate(key);
        }
        return this;
    }

    public PipelineBuilder WithExclusion(AlternateKey key)
    {
        if (key != null)
        {
            requestBuilder.WithFinished(key);
        }
        return this;
    }

    public PipelineBuilder WithSource(BigNumber2 value)
    {
        if (value != null)
        {
            requestBuilder.WithClientHello(new Header(value));
        }
        return this;
    }

    /// <summary>
    /// Unlike the other request setters, this one passes its arguments on without a null check.
    /// </summary>
    public PipelineBuilder WithPair(PaintSource first, PaintSource second)
    {
        requestBuilder.WithSignature(new IndexRange(first, second));
        return this;
    }

    /// <summary>
    /// Extensions collect in stages and become request extensions only inside Build, and only if at
    /// least one was added.
    /// </summary>
    public PipelineBuilder WithBinding(ObjectIdentifier oid, bool critical, SerializableBase value)
    {
        stages.AddExtension(oid, critical, value);
        return this;
    }

    public PipelineBuilder WithBytes(ObjectIdentifier oid, bool critical, byte[] value)
    {
        stages.AddExtension(oid, critical, value);
        return this;
    }

    public PipelineBuilder WithOption(EntryValue option)
    {
        options.Add(option);
        return this;
    }

    /// <summary>
    /// Formatter and writer are mutually exclusive with reader and the default sink; reader
    /// excludes formatter, writer and the default sink. Each guard checks only what was set before
    /// it, so the order of calls decides which setter throws.
    /// </summary>
    public PipelineBuilder WithFormatter(FormatterStep step)
    {
        if (reader != null || defaultSink != null || writer != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294926));
        }
        formatter = step;
        return this;
    }

    /// <summary>
    /// Also refuses a second reader, and resets readerMode to 2.
    /// </summary>
    public PipelineBuilder WithReader(ToggleState state)
    {
        if (formatter != null || reader != null || defaultSink != null || writer != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294926));
        }
        readerMode = 2;
        reader = new ReaderStep(state);
        return this;
    }

    /// <summary>
    /// Only modes 2 and 3 are accepted. The state guard runs first, so a bad mode on a builder that
    /// already has a formatter throws the state error instead.
    /// </summary>
    public PipelineBuilder WithReaderMode(int mode, ToggleState state)
    {
        if (formatter != null || reader != null || defaultSink != null || writer != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294926));
        }
        if (mode != 2 && mode != 3)
        {
            throw new ArgumentException(StringPool.Lookup(-188295005));
        }
        readerMode = mode;
        reader = new ReaderStep(state);
        return this;
    }

    /// <summary>
    /// No check for an earlier writer, so a later call replaces it.
    /// </summary>
    public PipelineBuilder WithWriter(CellPair value)
    {
        if (formatter != null || defaultSink != null || reader != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294324));
        }
        writer = value;
        return this;
    }

    /// <summary>
    /// No check for a writer; if both are set, Build uses the writer because it tests the writer
    /// first.
    /// </summary>
    public PipelineBuilder WithDefaultSink()
    {
        if (formatter != null || reader != null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188294324));
        }
        defaultSink = Defaults.Instance;
        return this;
    }

    /// <summary>
    /// Build uses these only in the formatter path, and only when no sorter is set.
    /// </summary>
    public PipelineBuilder WithSeparators(Challenge value, char[] chars)
    {
        challenge = value;
        separators = chars;
        return this;
    }

    /// <summary>
    /// Wraps the key in an AreaReference and stores it as the sorter.
    /// </summary>
    public PipelineBuilder WithRule(AlternateKey key)
    {
        return WithSorter(new AreaReference(key));
    }

    public PipelineBuilder WithSorter(AreaReference value)
    {
        sorter = value;
        return this;
    }

    /// <summary>
    /// The inner sequence is the source header, then the request, then options if any. It is
    /// wrapped in a TripleBinding, which becomes the first element of the outer sequence. At most
    /// one SheetInfo follows, picked in this order: formatter, reader, writer, default sink. With
    /// none set, the outer sequence holds only the binding.
    /// </summary>
    public SecureDocument Build()
    {
        ElementCollection elements = new ElementCollection(new SerializableBase[]{new Header(source)
        });
        if (!stages.IsEmpty())
        {
            requestBuilder.WithExtensions(stages.Generate());
        }
        elements.Add(requestBuilder.Build());
        if (options.Count > 0)
        {
            ElementCollection entries = new ElementCollection();
            // The enumerator is disposed in a finally block when it implements IDisposable, as a
            // foreach loop would do.
            IEnumerator enumerator = options.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    EntryValue option = (EntryValue)enumerator.Current;
                    entries.Add(new DataEntry(option.GetKey(), option.GetValue()));
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            elements.Add(new DerSequence(entries));
        }
        TripleBinding binding = TripleBinding.FromObject(new DerSequence(elements));
        elements = new ElementCollection(new SerializableBase[]{binding
        });
        // When the binding's second part has both extra data and a layout, the envelope is built
        // from the whole binding. Otherwise it is built from the layout alone and receives either
        // the sorter as recipient or the challenge and separators.
        if (formatter != null)
        {
            MatrixNode node = binding.GetSecondPart();
            if (node.GetExtra() != null && node.GetLayout() != null)
            {
                EnvelopeBuilder envelope = new EnvelopeBuilder(binding);
                elements.Add(new SheetInfo(envelope.Build(formatter)));
            }
            else
            {
                EnvelopeBuilder envelope = new EnvelopeBuilder(binding.GetSecondPart().GetLayout());
                if (sorter != null)
                {
                    envelope.SetRecipient(sorter);
                }
                else
                {
                    envelope.Encrypt(challenge, separators);
                }
                elements.Add(new SheetInfo(envelope.Build(formatter)));
            }
        }
        else
        {
            if (reader != null)
            {
                elements.Add(new SheetInfo(readerMode, reader));
                return new SecureDocument(DocumentModel3.GetInstance(new DerSequence(elements)));
            }
            if (writer != null)
            {
                // The writer is wrapped in a context tag numbered 3 and paired with a fixed mode
                // of 3, regardless of readerMode.
                elements.Add(new SheetInfo(3, ReaderStep.FromTagged(new AsnContextTag(false, 3, writer), true)));
                return new SecureDocument(DocumentModel3.GetInstance(new DerSequence(elements)));
            }
            if (defaultSink != null)
            {
                elements.Add(new SheetInfo());
            }
        }
        return new SecureDocument(DocumentModel3.GetInstance(new DerSequence(elements)));
    }
}
