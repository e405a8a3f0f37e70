/*
 * Writes a rectangular block of worksheet cells to a stream as SQL text. WriteTo picks the block,
 * which is either the union of the selected sheets' used areas or the configured range. It names
 * the columns from a header row or with generated names, and infers for each column whether its
 * values are numbers or text. It then emits an optional table definition and Insert, Update or
 * Delete statements sheet by sheet. WriteTo fills the bounds, names, kinds and writer fields that
 * the Write helpers read. nextId is shared by all sheets, so generated ids keep counting across
 * them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class SqlDumpWriter : WriterBase, IDisposable
{
    /// <summary>
    /// Characters that disqualify a header text as a column name; one of them in any header cell
    /// makes WriteTo drop the whole header row and use generated names instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly char[] invalidNameChars;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private readonly Workbook workbook;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ExportOptions options;
    /// <summary>
    /// Offset from a column's position in the block to its slot in columnNames and columnKinds.
    /// When it is nonzero, slot 0 is the generated id column, so with firstColumn 2 and an offset
    /// of 1, sheet column 2 maps to slot 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int idColumnCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tableName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string[] columnNames;
    /// <summary>
    /// Parallel to columnNames. In a Number column, numeric cells are written in invariant number
    /// form and the numeric null and type texts are used; all other cells are written as quoted
    /// display text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellKind3[] columnKinds;
    /// <summary>
    /// Next generated id. Each row that receives an id takes this value and increments it. WriteTo
    /// does not reset it between sheets.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int nextId;
    /// <summary>
    /// Inclusive bounds of the exported block in sheet coordinates, set by WriteTo and applied to
    /// every sheet that is written.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int firstRow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int firstColumn;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lastRow;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lastColumn;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StreamWriter writer;

    /// <summary>
    /// Reuses the given options when they already are ExportOptions; otherwise it builds new
    /// ExportOptions and copies the general settings into them.
    /// </summary>
    private ExportOptions ToExportOptions(SaveOptions saveOptions)
    {
        ExportOptions exportOptions = (object)saveOptions as ExportOptions;
        if (exportOptions == null)
        {
            exportOptions = new ExportOptions();
            exportOptions.CopyFrom(saveOptions);
        }
        return exportOptions;
    }

    public void Close()
    {
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Runs the whole export: find the block and the first sheet with data, build the column names,
    /// infer the column kinds, then write. It returns without writing anything when no selected
    /// sheet has data. When a header row exists but no data follows, only the table definition is
    /// written, and only if the options ask for it.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        int[] sheetIndexes = options.GetSheetIndexes();
        if (sheetIndexes == null)
        {
            sheetIndexes = new int[workbook.GetWorksheets().Count];
            for (int i = 0; i < sheetIndexes.Length; i++)
            {
                sheetIndexes[i] = i;
            }
        }
        int sheetIndex = -1;
        SelectionScanner scanner = null;
        // Without a range, the block is the union of the used areas. A sheet whose first row is
        // negative has no cells and is skipped; the first sheet with cells seeds the bounds, and
        // later sheets only widen them. For example, rows 2–10 and columns 1–3 on one sheet plus
        // rows 0–5 and columns 2–6 on the next give rows 0–10 and columns 1–6.
        if (options.GetRange().IsEmpty())
        {
            for (int i = 0; i < sheetIndexes.Length; i++)
            {
                Worksheet2 sheetCells = workbook.GetWorksheets()[sheetIndexes[i]].GetInnerSheet();
                int value = sheetCells.GetFirstRow();
                if (value >= 0)
                {
                    if (sheetIndex < 0)
                    {
                        sheetIndex = i;
                        firstRow = value;
                        firstColumn = sheetCells.GetFirstColumn();
                        lastRow = sheetCells.GetLastRow();
                        lastColumn = sheetCells.GetLastColumn();
                    }
                    else
                    {
                        if (firstRow > value)
                        {
                            firstRow = value;
                        }
                        value = sheetCells.GetFirstColumn();
                        if (firstColumn > value)
                        {
                            firstColumn = value;
                        }
                        value = sheetCells.GetLastRow();
                        if (lastRow < value)
                        {
                            lastRow = value;
                        }
                        value = sheetCells.GetLastColumn();
                        if (lastColumn < value)
                        {
                            lastColumn = value;
                        }
                    }
                }
            }
            if (sheetIndex == -1)
            {
                return;
            }
            // The scanner reads the header row, if any, and the data; it is positioned on the
            // first cell of the block.
            scanner = new SelectionScanner(workbook.GetWorksheets()[sheetIndexes[sheetIndex]].GetInnerSheet(), firstRow, (short)firstColumn, lastRow, (short)lastColumn, true, 7);
            scanner.MoveNext();
        }
        else
        {
            // With a range, the first selected sheet that has a non-blank cell inside it becomes
            // the starting sheet, and its scanner is left on that cell. The block bounds are the
            // range itself, even when the cells fill less of it.
            bool found = false;
            for (sheetIndex = 0; sheetIndex < sheetIndexes.Length; sheetIndex++)
            {
                scanner = new SelectionScanner(workbook.GetWorksheets()[sheetIndexes[sheetIndex]].GetInnerSheet(), options.GetRange(), true, 7);
                while (scanner.MoveNext())
                {
                    if (!scanner.GetCurrent().IsBlank())
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
            if (!found)
            {
                return;
            }
            firstRow = options.GetRange().StartRow;
            firstColumn = options.GetRange().StartColumn;
            lastRow = options.GetRange().EndRow;
            lastColumn = options.GetRange().EndColumn;
        }

        tableName = string.IsNullOrEmpty(options.TableName) ? SanitizeTableName(workbook.GetWorksheets()[sheetIndexes[sheetIndex]].GetName()) : options.GetTableName();
        // One slot per block column plus the id slot: columns 2 to 5 with an id column give 4 + 1
        // = 5 names.
        columnNames = new string[lastColumn - firstColumn + 1 + idColumnCount];
        if (idColumnCount != 0)
        {
            columnNames[0] = options.GetIdColumnName();
        }
        columnKinds = null;
        int column = firstColumn;
        bool hasHeader = false;
        // The scanner's current row is read as the header. A cell that is neither text nor a
        // formula with a text result, or whose text contains an invalid character, drops the whole
        // header; that row is then written as data. Empty texts get generated names afterwards.
        if (options.HasHeaderRow() && !options.DefaultColumnNames)
        {
            hasHeader = true;
            int headerRow = scanner.GetRow();
            while (scanner.GetRow() == headerRow)
            {
                CellValue2 headerCell = scanner.GetCurrent();
                if (headerCell.Kind != ValueKind11.None)
                {
                    string text;
                    if (headerCell.Kind == ValueKind11.String)
                    {
                        text = ((CellStyleRef)headerCell.Value).Text;
                    }
                    else if (headerCell.Kind == ValueKind11.Formula)
                    {
                        FormulaCell2 formula = (FormulaCell2)headerCell.Value;
                        if (formula.ResultKind != ValueKind11.String)
                        {
                            hasHeader = false;
                            break;
                        }
                        text = (string)formula.Result;
                    }
                    else
                    {
                        hasHeader = false;
                        break;
                    }
                    if (text.Length > 0)
                    {
                        if (text.IndexOfAny(invalidNameChars) != -1)
                        {
                            hasHeader = false;
                            break;
                        }
                        // Columns skipped since the last named header cell get generated names,
                        // numbered from 1 within the block. With firstColumn 0 and header cells in
                        // columns 0 and 3, columns 1 and 2 get the prefix plus 2 and 3.
                        for (; column < headerCell.Column; column++)
                        {
                            columnNames[column - firstColumn + idColumnCount] = StringPool.Lookup(-188052519) + (column - firstColumn + 1).ToString();
                        }
                        columnNames[headerCell.Column - firstColumn + idColumnCount] = SanitizeColumnName(text, headerCell.Column - firstColumn + 1);
                        column++;
                    }
                }
                // The header was the last row of this sheet, so the data start on the next
                // selected sheet that has cells in the same block. If no sheet does, scanner
                // becomes null, meaning there are no data rows.
                if (!scanner.MoveNext())
                {
                    int next;
                    for (next = sheetIndex + 1; next < sheetIndexes.Length; next++)
                    {
                        scanner = new SelectionScanner(workbook.GetWorksheets()[sheetIndexes[next]].GetInnerSheet(), firstRow, (short)firstColumn, lastRow, (short)lastColumn, true, 7);
                        if (scanner.MoveNext())
                        {
                            break;
                        }
                    }
                    if (next == sheetIndexes.Length)
                    {
                        scanner = null;
                    }
                    break;
                }
            }
            // Resetting column makes the loop below overwrite any names already taken from the
            // header with generated ones.
            if (!hasHeader)
            {
                column = firstColumn;
            }
        }
        // Columns the header did not name, or all columns when there is no header, get the
        // generated prefix plus their 1-based position.
        for (; column <= lastColumn; column++)
        {
            columnNames[column - firstColumn + idColumnCount] = StringPool.Lookup(-188052519) + (column - firstColumn + 1).ToString();
        }

        columnKinds = new CellKind3[columnNames.Length];
        if (idColumnCount != 0)
        {
            columnKinds[0] = CellKind3.Number;
        }
        for (int i = idColumnCount; i < columnNames.Length; i++)
        {
            columnKinds[i] = CellKind3.Text;
        }

        // Only a header was found, so the table definition is the only possible output, and the
        // writer is created just for it.
        if (scanner == null)
        {
            if (options.IncludeCreateTable())
            {
                writer = new StreamWriter(stream, Encoding.UTF8);
                WriteCreateTable();
                writer.Flush();
            }
            return;
        }

        // Column kind inference. Each numeric, non-date cell in the scanner's current row marks
        // its column Number. Only with ScanAllRows and at least one Number column are later rows
        // checked. There, a non-numeric or date-formatted cell turns a Number column back into
        // Text, and scanning stops once none is left. For example, numbers in B and D give
        // numericCount 2; a later text value in B leaves only D as Number.
        if (!options.AllColumnsAsText())
        {
            Worksheet2 cells = workbook.GetWorksheets()[sheetIndexes[sheetIndex]].GetInnerSheet();
            CellValue2 cell = scanner.GetCurrent();
            int startRow = scanner.GetRow();
            bool inFirstRow = true;
            int numericCount = 0;
            while (true)
            {
                if (inFirstRow)
                {
                    if (scanner.GetRow() == startRow)
                    {
                        if (cell.IsNumeric() && !CellEditor.GetStyle(cells, scanner.GetRowBuffer(), cell).IsDateTime())
                        {
                            columnKinds[cell.Column - firstColumn + idColumnCount] = CellKind3.Number;
                            numericCount++;
                        }
                        if (!scanner.MoveNext())
                        {
                            break;
                        }
                        cell = scanner.GetCurrent();
                        continue;
                    }
                    // Leaving the first data row: without ScanAllRows, or with no Number column
                    // left to check, that row alone decides the kinds.
                    if (!options.ScanAllRows || numericCount == 0)
                    {
                        break;
                    }
                    inFirstRow = false;
                }
                if (columnKinds[cell.Column - firstColumn + idColumnCount] != CellKind3.Text)
                {
                    if (!cell.IsNumeric() || CellEditor.GetStyle(cells, scanner.GetRowBuffer(), cell).IsDateTime())
                    {
                        columnKinds[cell.Column - firstColumn + idColumnCount] = CellKind3.Text;
                        numericCount--;
                        if (numericCount == 0)
                        {
                            break;
                        }
                    }
                }
                if (!scanner.MoveNext())
                {
                    break;
                }
                cell = scanner.GetCurrent();
            }
            // The remaining selected sheets are scanned over the same block with the same demotion
            // rule, stopping once no Number column is left.
            if (options.ScanAllRows && numericCount > 0)
            {
                for (int otherSheet = sheetIndex + 1; otherSheet < sheetIndexes.Length; otherSheet++)
                {
                    scanner = new SelectionScanner(workbook.GetWorksheets()[sheetIndexes[otherSheet]].GetInnerSheet(), firstRow, (short)firstColumn, lastRow, (short)lastColumn, true, 7);
                    while (scanner.MoveNext())
                    {
                        cell = scanner.GetCurrent();
                        if (columnKinds[cell.Column - firstColumn + idColumnCount] != CellKind3.Text)
                        {
                            if (!cell.IsNumeric() || CellEditor.GetStyle(cells, scanner.GetRowBuffer(), cell).IsDateTime())
                            {
                                columnKinds[cell.Column - firstColumn + idColumnCount] = CellKind3.Text;
                                numericCount--;
                                if (numericCount == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (numericCount == 0)
                    {
                        break;
                    }
                }
            }
        }

        writer = new StreamWriter(stream, Encoding.UTF8);
        if (options.IncludeCreateTable())
        {
            WriteCreateTable();
        }
        string statementStart = null;
        string whereClause = null;
        // The fixed text of each statement is built once. For Insert, a prefix holding the table
        // name and the parenthesized column list is written before a sheet's first tuple. For
        // Update, a prefix comes before the assignments and a where clause ends at the key column.
        // With a space as spacing, that clause carries its own leading space; otherwise the
        // spacing character is added before it on each row. For Delete, a prefix ends at the key
        // column, and each row appends its key value.
        switch (options.Format)
        {
            case ExportFormat.Insert:
                StringBuilder insert = new StringBuilder(512);
                insert.Append(StringPool.Lookup(-188052561));
                insert.Append(tableName);
                insert.Append(StringPool.Lookup(-187836612));
                for (int i = 0; i < columnNames.Length; i++)
                {
                    insert.Append(columnNames[i]);
                    if (i != columnNames.Length - 1)
                    {
                        insert.Append(',');
                    }
                }
                insert.Append(')');
                insert.Append(options.Spacing);
                insert.Append(StringPool.Lookup(-188052552));
                insert.Append(options.Spacing);
                statementStart = insert.ToString();
                break;
            case ExportFormat.Update:
                StringBuilder update = new StringBuilder(128);
                update.Append(StringPool.Lookup(-188052593));
                update.Append(options.Spacing);
                update.Append(tableName);
                update.Append(options.Spacing);
                update.Append(StringPool.Lookup(-188052590));
                update.Append(options.Spacing);
                statementStart = update.ToString();
                update.Length = 0;
                if (options.Spacing == ' ')
                {
                    update.Append(' ');
                }
                update.Append(StringPool.Lookup(-188052892));
                update.Append(options.Spacing);
                // GetKeyColumnIndex indexes columnNames, so it counts the id slot when there is
                // one.
                update.Append(columnNames[options.GetKeyColumnIndex()]);
                update.Append(StringPool.Lookup(-188021938));
                whereClause = update.ToString();
                break;
            case ExportFormat.Delete:
                StringBuilder delete = new StringBuilder(128);
                delete.Append(StringPool.Lookup(-188052888));
                delete.Append(options.Spacing);
                delete.Append(tableName);
                delete.Append(options.Spacing);
                delete.Append(StringPool.Lookup(-188052892));
                delete.Append(options.Spacing);
                delete.Append(columnNames[options.GetKeyColumnIndex()]);
                delete.Append(StringPool.Lookup(-188021938));
                statementStart = delete.ToString();
                break;
        }
        // Only the starting sheet skips its first row, and only when a header was found; later
        // sheets treat the block's first row as data.
        switch (options.Format)
        {
            case ExportFormat.Insert:
                WriteInserts(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, hasHeader);
                for (sheetIndex++; sheetIndex < sheetIndexes.Length; sheetIndex++)
                {
                    WriteInserts(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, false);
                }
                break;
            case ExportFormat.Update:
                WriteUpdates(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, whereClause, hasHeader);
                for (sheetIndex++; sheetIndex < sheetIndexes.Length; sheetIndex++)
                {
                    WriteUpdates(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, whereClause, false);
                }
                break;
            case ExportFormat.Delete:
                WriteDeletes(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, hasHeader);
                for (sheetIndex++; sheetIndex < sheetIndexes.Length; sheetIndex++)
                {
                    WriteDeletes(workbook.GetWorksheets()[sheetIndexes[sheetIndex]], statementStart, false);
                }
                break;
        }
        writer.Flush();
    }

    /// <summary>
    /// Writes one multi-row statement per sheet. Each block row becomes a parenthesized tuple.
    /// Tuples are separated by a comma, a line break and an optional blank line. statementStart
    /// goes before the first tuple and a semicolon after the last. GetSource yields rows until
    /// null, and GetSink yields a row's cells until null.
    /// </summary>
    private void WriteInserts(Worksheet3 sheet, string statementStart, bool skipHeader)
    {
        StringBuilder line = new StringBuilder(1024);
        RowCursor cursor = new RowCursor(sheet, skipHeader ? firstRow + 1 : firstRow, firstColumn, lastRow, lastColumn);
        Worksheet2 cells = sheet.GetInnerSheet();
        bool first = true;
        while (true)
        {
            ValueBuffer row = cursor.GetSource();
            if (row == null)
            {
                break;
            }
            if (!first)
            {
                writer.WriteLine(',');
                if (options.AddBlankLines())
                {
                    writer.WriteLine();
                }
            }
            line.Append('(');
            // column is the next sheet column not yet written. It moves only when a non-blank cell
            // is handled, so the id is emitted right before the row's first value.
            int column = firstColumn;
            while (true)
            {
                CellValue2 cell = cursor.GetSink();
                if (cell == null)
                {
                    break;
                }
                if (!cell.IsBlank())
                {
                    if (column == firstColumn && idColumnCount != 0)
                    {
                        line.Append(nextId++);
                        line.Append(',');
                    }
                    // A gap before this cell is filled with nulls. With firstColumn 0 and cells in
                    // columns 0 and 3, column is 1 when the second cell arrives, so columns 1 and
                    // 2 get nulls and column becomes 4.
                    if (column < cell.Column)
                    {
                        AppendNulls(line, column, cell.Column);
                        column = cell.Column + 1;
                    }
                    else
                    {
                        column++;
                    }
                    int index = cell.Column - firstColumn + idColumnCount;
                    // Numeric cells in a Number column are written in invariant form. Text in a
                    // Number column, and every cell of a Text column, is written as quoted display
                    // text.
                    if (columnKinds[index] == CellKind3.Number && cell.IsNumeric())
                    {
                        line.Append(StringConverter.DoubleToInvariantText(cell.GetDouble()));
                    }
                    else
                    {
                        AppendQuoted(line, CellEditor.GetDisplayText(cells, row, cell));
                    }
                    line.Append(',');
                }
            }
            if (column <= lastColumn)
            {
                AppendNulls(line, column, lastColumn + 1);
            }
            line.Length = line.Length - 1;
            if (options.Spacing != ' ')
            {
                line.Append(options.Spacing);
            }
            line.Append(')');
            if (first)
            {
                writer.WriteLine(statementStart);
                first = false;
            }
            writer.Write(line.ToString());
            line.Length = 0;
        }
        writer.Write(';');
    }

    /// <summary>
    /// Appends one null entry per column in [fromColumn, toColumn), choosing between two pooled
    /// texts by the column's kind.
    /// </summary>
    private void AppendNulls(StringBuilder builder, int fromColumn, int toColumn)
    {
        for (; fromColumn < toColumn; fromColumn++)
        {
            if (columnKinds[fromColumn - firstColumn + idColumnCount] != CellKind3.Number)
            {
                builder.Append(StringPool.Lookup(-188052870));
            }
            else
            {
                builder.Append(StringPool.Lookup(-187696869));
            }
        }
    }

    /// <summary>
    /// Writes one statement per block row: assignments for every column except the key, then the
    /// where clause with the row's key value. The key is compared with KeyColumnIndex, a slot in
    /// columnNames, so 0 means the generated id.
    /// </summary>
    private void WriteUpdates(Worksheet3 sheet, string statementStart, string whereClause, bool skipHeader)
    {
        StringBuilder line = new StringBuilder(1024);
        RowCursor cursor = new RowCursor(sheet, skipHeader ? firstRow + 1 : firstRow, firstColumn, lastRow, lastColumn);
        Worksheet2 cells = sheet.GetInnerSheet();
        while (true)
        {
            ValueBuffer row = cursor.GetSource();
            if (row == null)
            {
                break;
            }
            int column = firstColumn;
            CellValue2 keyCell = null;
            int rowId = 0;
            while (true)
            {
                CellValue2 cell = cursor.GetSink();
                if (cell == null)
                {
                    break;
                }
                if (!cell.IsBlank())
                {
                    // The first non-blank cell draws the row's id. The id is assigned like a
                    // column only when the key is another column; an id key goes into the where
                    // clause instead.
                    if (column == firstColumn && idColumnCount != 0)
                    {
                        rowId = nextId++;
                        if (options.KeyColumnIndex != 0)
                        {
                            line.Append(columnNames[0]);
                            line.Append(StringPool.Lookup(-188021938));
                            line.Append(rowId);
                            line.Append(',');
                            line.Append(options.Spacing);
                        }
                    }
                    if (column < cell.Column)
                    {
                        AppendNullAssignments(line, column, cell.Column);
                        column = cell.Column + 1;
                    }
                    else
                    {
                        column++;
                    }
                    int index = cell.Column - firstColumn + idColumnCount;
                    if (index == options.KeyColumnIndex)
                    {
                        keyCell = new CellValue2(cell);
                    }
                    else
                    {
                        line.Append(columnNames[index]);
                        line.Append(StringPool.Lookup(-188021938));
                        if (columnKinds[index] == CellKind3.Number && cell.IsNumeric())
                        {
                            line.Append(StringConverter.DoubleToInvariantText(cell.GetDouble()));
                        }
                        else
                        {
                            AppendQuoted(line, CellEditor.GetDisplayText(cells, row, cell));
                        }
                        // Each assignment ends with a comma and the spacing character; both are
                        // removed after the last assignment.
                        line.Append(',');
                        line.Append(options.Spacing);
                    }
                }
            }
            if (column <= lastColumn)
            {
                AppendNullAssignments(line, column, lastColumn + 1);
            }
            // A row that produced no assignment text ends the method, so the later rows of this
            // sheet are not written.
            if (line.Length == 0)
            {
                return;
            }
            line.Length -= 2;
            if (options.Spacing != ' ')
            {
                line.Append(options.Spacing);
            }
            line.Append(whereClause);
            // With the generated id as key, the where clause matches the row's own id value.
            if (idColumnCount != 0 && options.KeyColumnIndex == 0)
            {
                line.Append(rowId);
            }
            else if (keyCell == null)
            {
                // The row has no key cell, so one of two pooled texts, chosen by the key column's
                // kind, completes the where clause.
                if (columnKinds[options.KeyColumnIndex] != CellKind3.Number)
                {
                    line.Append(StringPool.Lookup(-188052916));
                }
                else
                {
                    line.Append(StringPool.Lookup(-188052912));
                }
            }
            else if (columnKinds[options.KeyColumnIndex] == CellKind3.Number && keyCell.IsNumeric())
            {
                line.Append(StringConverter.DoubleToInvariantText(keyCell.GetDouble()));
            }
            else
            {
                AppendQuoted(line, CellEditor.GetDisplayText(cells, row, keyCell));
            }
            line.Append(';');
            writer.Write(statementStart);
            writer.WriteLine(line.ToString());
            line.Length = 0;
            if (options.AddBlankLines())
            {
                writer.WriteLine();
            }
        }
    }

    private void WriteDeletes(Worksheet3 sheet, string statementStart, bool skipHeader)
    {
        // With the id as key, every block row yields a statement with the next id, whatever its
        // cells hold, so ids advance one per row.
        if (idColumnCount != 0 && options.KeyColumnIndex == 0)
        {
            RowCursor rowCursor = new RowCursor(sheet, skipHeader ? firstRow + 1 : firstRow, firstColumn, lastRow, lastColumn);
            while (true)
            {
                ValueBuffer row = rowCursor.GetSource();
                if (row == null)
                {
                    break;
                }
                writer.Write(statementStart);
                writer.WriteLine(nextId.ToString() + StringPool.Lookup(-187745842));
                nextId++;
                if (options.AddBlankLines())
                {
                    writer.WriteLine();
                }
            }
            return;
        }
        StringBuilder line = new StringBuilder(128);
        // Converts the key's columnNames slot back into a sheet column. With firstColumn 2, an id
        // slot and KeyColumnIndex 3, that gives column 2 + 3 − 1 = 4, and the cursor then covers
        // only that column.
        int keyColumn = firstColumn + options.KeyColumnIndex - idColumnCount;
        RowCursor cursor = new RowCursor(sheet, skipHeader ? firstRow + 1 : firstRow, keyColumn, lastRow, keyColumn);
        Worksheet2 cells = sheet.GetInnerSheet();
        bool numericKey = columnKinds[options.KeyColumnIndex] == CellKind3.Number;
        while (true)
        {
            ValueBuffer row = cursor.GetSource();
            if (row == null)
            {
                break;
            }
            // Only the key cell is read; rows where it is missing or blank produce no statement.
            CellValue2 cell = cursor.GetSink();
            if (cell != null)
            {
                if (!cell.IsBlank())
                {
                    if (numericKey && cell.IsNumeric())
                    {
                        line.Append(StringConverter.DoubleToInvariantText(cell.GetDouble()));
                    }
                    else
                    {
                        AppendQuoted(line, CellEditor.GetDisplayText(cells, row, cell));
                    }
                    line.Append(';');
                    writer.Write(statementStart);
                    writer.WriteLine(line.ToString());
                    line.Length = 0;
                    if (options.AddBlankLines())
                    {
                        writer.WriteLine();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends a null assignment for each column in [fromColumn, toColumn) except the key, working
    /// in columnNames slots. toColumn shifts by the same offset as fromColumn, so with firstColumn
    /// 2 and no id slot, columns 4 to 6 become slots 2 and 3. The do-while body runs at least once.
    /// </summary>
    private void AppendNullAssignments(StringBuilder builder, int fromColumn, int toColumn)
    {
        int index = fromColumn - firstColumn + idColumnCount;
        toColumn += index - fromColumn;
        do
        {
            if (index != options.KeyColumnIndex)
            {
                builder.Append(columnNames[index]);
                if (columnKinds[index] != CellKind3.Number)
                {
                    builder.Append(StringPool.Lookup(-188052955));
                }
                else
                {
                    builder.Append(StringPool.Lookup(-188052952));
                }
                builder.Append(options.Spacing);
            }
            index++;
        }
        while (index < toColumn);
    }

    /// <summary>
    /// Wraps text in single quotes and doubles each quote inside, so it's becomes 'it''s'. Null
    /// text gives just the two quotes.
    /// </summary>
    private static void AppendQuoted(StringBuilder builder, string text)
    {
        builder.Append('\'');
        builder.Append(text == null ? null : text.Replace("'", "''"));
        builder.Append('\'');
    }

    /// <summary>
    /// Writes the table definition from the final names and kinds. Each column is written as its
    /// name, a space and a type: a fixed pooled type for the id slot, otherwise the number or text
    /// type name, with commas between columns. A non-space column spacing follows the opening text
    /// and each column.
    /// </summary>
    private void WriteCreateTable()
    {
        writer.Write(StringPool.Lookup(-188052932) + (options.HasTableModifier() ? StringPool.Lookup(-188052984) : string.Empty) + tableName + StringPool.Lookup(-187749581));
        if (options.GetColumnSpacing() != ' ')
        {
            writer.Write(options.GetColumnSpacing());
        }
        for (int i = 0; i < columnNames.Length; i++)
        {
            StringBuilder definition = new StringBuilder();
            definition.Append(columnNames[i]);
            definition.Append(' ');
            if (idColumnCount != 0 && i == 0)
            {
                definition.Append(StringPool.Lookup(-187816220));
            }
            else if (columnKinds[i] == CellKind3.Number)
            {
                definition.Append(options.GetTypeNames().GetNumberType());
            }
            else
            {
                definition.Append(options.GetTypeNames().GetTextType());
            }
            if (i != columnNames.Length - 1)
            {
                definition.Append(',');
            }
            if (options.GetColumnSpacing() != ' ')
            {
                definition.Append(options.GetColumnSpacing());
            }
            writer.Write(definition.ToString());
        }
        writer.WriteLine(StringPool.Lookup(-187863011));
        if (options.AddBlankLines())
        {
            writer.WriteLine();
        }
    }

    /// <summary>
    /// Space, quote, parenthesis and bracket characters become underscores, except at the first or
    /// last position or right after an underscore. For example, "My (Data) Sheet" becomes
    /// "My_Data_Sheet". Any character above 256 returns a pooled fallback name instead.
    /// </summary>
    private static string SanitizeTableName(string name)
    {
        StringBuilder builder = new StringBuilder();
        char[] chars = name.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            switch (chars[i])
            {
                case ' ':
                case '\'':
                case '(':
                case ')':
                case '[':
                case ']':
                    if (i <= 0 || i == chars.Length - 1 || (builder.Length != 0 && builder[builder.Length - 1] == '_'))
                    {
                        continue;
                    }
                    builder.Append('_');
                    continue;
            }
            if (chars[i] > 256)
            {
                return StringPool.Lookup(-188052761);
            }
            builder.Append(chars[i]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Existing underscores are kept, but never leading or doubled. Space, '#', quote, parenthesis
    /// and bracket characters become underscores, except before anything is written, at the last
    /// character or after an underscore. "Unit Price (#)" gives "Unit_Price_". A character above
    /// 256, or a result that is empty or only underscores, gives the generated prefix plus number;
    /// "(#)" falls back this way.
    /// </summary>
    private static string SanitizeColumnName(string name, int number)
    {
        StringBuilder builder = new StringBuilder();
        char[] chars = name.ToCharArray();
        int replaced = 0;
        for (int i = 0; i < chars.Length; i++)
        {
            switch (chars[i])
            {
                case '_':
                    if (builder.Length == 0 || builder[builder.Length - 1] == '_')
                    {
                        continue;
                    }
                    builder.Append('_');
                    replaced++;
                    continue;
                case ' ':
                case '#':
                case '\'':
                case '(':
                case ')':
                case '[':
                case ']':
                    if (i == chars.Length - 1 || builder.Length <= 0 || builder[builder.Length - 1] == '_')
                    {
                        continue;
                    }
                    builder.Append('_');
                    replaced++;
                    continue;
            }
            if (chars[i] > 256)
            {
                return StringPool.Lookup(-188052519) + number.ToString();
            }
            builder.Append(chars[i]);
        }
        if (replaced == builder.Length)
        {
            return StringPool.Lookup(-188052519) + number.ToString();
        }
        if (builder.Length != 0)
        {
            return builder.ToString();
        }
        return StringPool.Lookup(-188052519) + number.ToString();
    }
}
