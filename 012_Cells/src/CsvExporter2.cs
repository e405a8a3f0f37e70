/*
 * Writes workbook cells as delimited text to a stream. WriteTo builds CsvOptions from the workbook
 * settings and save options, and the public WriteSheet then writes every worksheet or only the
 * active one. The private WriteSheet picks a cell range and row cursor in one of three ways: from
 * the filter, from the range in options.GetEmptyValue(), or by scanning the sheet for used rows
 * and columns. It then sets display flags on the workbook and calls WriteCells, and it restores
 * those flags afterwards. WriteCells writes one line per row, pads skipped rows and columns with
 * empty fields, and quotes fields according to the quote mode.
 */
using System.Diagnostics;

internal sealed class CsvExporter2 : WriterBase, System.IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private Workbook workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private SaveOptions saveOptions;

    internal CsvExporter2(Workbook workbook, SaveOptions saveOptions)
    {
        this.workbook = workbook;
        this.saveOptions = saveOptions;
    }

    internal static void WriteSheet(System.IO.Stream stream, Workbook book, CsvOptions options)
    {
        Workbook3 sheets = book.GetWorksheets();
        // When GetWriteFooter is true, every worksheet is written one after another into the same
        // stream. Otherwise only the sheet at the active index is written.
        if (options.GetWriteFooter())
        {
            int index = 0;
            while (index < book.GetWorksheets().Count)
            {
                WriteSheet(stream, sheets[index].GetSheetData(), options);
                ++index;
            }

            return;
        }

        WriteSheet(stream, sheets[sheets.GetActiveSheetIndex()].GetSheetData(), options);
    }

    private static void WriteSheet(System.IO.Stream stream, Worksheet2 sheet, CsvOptions options)
    {
        int lastColumn;
        CellValue2 cell;
        IDocumentFactory cursor;
        CellRange6 range;
        BorderInfo rowInfo;
        ContentList contentList;
        int firstColumn, firstRow, lastRow;
        Workbook3 container = sheet.GetContainer();
        contentList = null;
        FormulaContext2 formulaContext;
        System.Collections.IEnumerator enumerator;
        ColumnInfo2 column;
        ValueBuffer buffer;
        bool hasContent;
        System.IO.StreamWriter writer;
        // The range and cursor come from one of three branches: a filter, an explicit range
        // without a filter, or a scan of the sheet for the area it actually uses.
        if (options.Filter != null)
        {
            // A sheet whose name the filter rejects adds nothing to the stream, not even an empty
            // line.
            if (!options.Filter.Accepts(sheet.workbook.GetName()))
            {
                return;
            }

            // This content list is released in the finally block below, after the cells have been
            // written.
            contentList = new ContentList(sheet.workbook.GetOwner(), DocumentFormat.Csv);
            formulaContext = new FormulaContext2(contentList, options.Filter);
            // Display mode registers a CoreProperties format table built on the formula context.
            // Any other mode registers a PlainFormatTable built on the content list.
            if (options.GetLineEnding() == DisplayMode.Display)
            {
                container.Register((CellFormatTable2)new CoreProperties(formulaContext));
            }
            else
            {
                container.Register((CellFormatTable2)new PlainFormatTable(contentList));
            }

            container.Register((IItemStore)new NameTable(formulaContext));
            cursor = formulaContext.CreateCursor(sheet.workbook);
            // An empty range option falls back to the whole grid: rows 0 to 1048575 and columns 0
            // to 16383.
            if (options.GetEmptyValue().IsEmpty())
            {
                range = CellRange6.Create(0, 0, 1048575, 16383);
            }
            else
            {
                range = options.GetEmptyValue();
            }
        }
        else if (!options.GetEmptyValue().IsEmpty())
        {
            range = options.GetEmptyValue();
            cursor = new RowCursor(sheet.workbook, range);
        }
        else
        {
            // firstColumn starts one past the highest column index, so any real column lowers it.
            // A lastColumn of -1 means no used column has been found.
            firstRow = -1;
            lastRow = -1;
            firstColumn = 16384;
            lastColumn = -1;
            if (sheet.GetColumns().Count > 0)
            {
                enumerator = sheet.GetColumns().GetEnumerator();
                while (enumerator.MoveNext())
                {
                    column = (ColumnInfo2)enumerator.Current;
                    // Only columns that carry a style count. lastColumn takes the index of the
                    // last styled column enumerated, and firstColumn keeps the smallest index
                    // seen.
                    if (column.HasStyle())
                    {
                        lastColumn = column.GetIndex();
                        if (firstColumn > lastColumn)
                        {
                            firstColumn = lastColumn;
                        }
                    }
                }
            }

            bool defaultOutlined = sheet.IsDefaultOutlined(), defaultHidden = sheet.IsDefaultHidden();
            int defaultHeight = sheet.GetDefaultHeight();
            cursor = new RowCursor(sheet.workbook);
            BorderInfo rowBuffer = new BorderInfo();
            while (true)
            {
                buffer = cursor.GetSource();
                if (buffer == null)
                {
                    break;
                }

                rowInfo = buffer.GetBit(rowBuffer, 11);
                // A row counts as used if its style index is above 15, or if its outline, hidden
                // state or height differs from the sheet defaults.
                hasContent = rowInfo.StyleIndex > 15 || rowInfo.IsOutlined() != defaultOutlined || rowInfo.IsHidden() != defaultHidden || !(rowInfo.Height == defaultHeight);
                int rowStyle = rowInfo.StyleIndex;
                while (true)
                {
                    cell = cursor.GetSink();
                    if (cell == null)
                    {
                        break;
                    }

                    if ((int)cell.Kind == 0)
                    {
                        // A cell of kind 0 is skipped when it has no style or the same style as
                        // its row. Every other cell marks the row as used and widens the column
                        // bounds.
                        if (cell.StyleIndex < 0 || cell.StyleIndex == rowStyle)
                        {
                            continue;
                        }
                    }

                    hasContent = true;
                    if (cell.Column < firstColumn)
                    {
                        firstColumn = cell.Column;
                    }

                    if (cell.Column > lastColumn)
                    {
                        lastColumn = cell.Column;
                    }
                }

                if (hasContent)
                {
                    // The first used row sets both bounds. Each later used row then moves lastRow.
                    if (firstRow < 0)
                    {
                        firstRow = rowInfo.Index;
                        lastRow = firstRow;
                    }
                    else
                    {
                        lastRow = rowInfo.Index;
                    }
                }
            }

            if (lastColumn > -1)
            {
                // With a header row the range starts at the first used cell. Without one it starts
                // at row 0, column 0, so leading empty rows and columns are written as padding.
                // For example, with used cells at rows 2–4 and columns 2–4, the range is
                // (2,2)-(4,4) with a header row and (0,0)-(4,4) without.
                range = options.GetHasHeaderRow() ? CellRange6.Create(firstRow, firstColumn, lastRow, lastColumn) : CellRange6.Create(0, 0, lastRow, lastColumn);
                cursor = new RowCursor(sheet.workbook, range);
            }
            else
            {
                // When no used column is found, the range is empty and the cursor walks the whole
                // sheet.
                range = CellRange6.Empty;
                cursor = new RowCursor(sheet.workbook);
            }
        }

        // The writer is flushed at the end but never disposed, so the caller's stream stays open.
        writer = options.UseDefaultEncoding ? new System.IO.StreamWriter(stream) : new System.IO.StreamWriter(stream, options.GetEncoding());
        {
            // The saved flags are restored in the finally block even if writing throws.
            HandleToken savedFlags = sheet.workbook.State.GetFlags();
            try
            {
                // Show-formulas mode takes precedence over the line-ending setting.
                if (sheet.workbook.IsShowFormulas())
                {
                    sheet.workbook.ApplyFlags(FlagHelper.Combine((LayoutFlags)2097153, (ModeKind4)0));
                }
                else if (options.GetLineEnding() != DisplayMode.Raw)
                {
                    // The ScaledBinSeries layout is installed only while flag 2 is unset. Setting
                    // the flag afterwards stops later exports from rebuilding it.
                    if (!sheet.workbook.State.HasFlag((ModeKind4)2))
                    {
                        sheet.Layout = new ScaledBinSeries(sheet, 16383);
                        sheet.workbook.State.SetFlags(FlagHelper.Combine((LayoutFlags)0, (ModeKind4)2));
                    }

                    sheet.workbook.ApplyFlags(FlagHelper.Combine((LayoutFlags)(options.GetLineEnding() == DisplayMode.Display ? 17825793 : 0), (ModeKind4)4));
                }

                // WriteCells reads rows from the cursor chosen above and uses this range for
                // padding.
                WriteCells(writer, sheet, cursor, range, options);
            }
            finally
            {
                sheet.workbook.RestoreFlags((HandleToken)~(int)savedFlags);
                if (contentList != null)
                {
                    contentList.Release();
                }
            }

            writer.Flush();
        }
    }

    private static void WriteCells(System.IO.StreamWriter writer, Worksheet2 sheet, IDocumentFactory cursor, CellRange6 range, CsvOptions options)
    {
        string text;
        int column;
        CellValue2 cell;
        string delimiter;
        bool quote;
        char delimiterChar;
        int row, firstColumn;
        string emptyField;
        CellValue2 value;
        char[] specialChars;
        int lastColumn;
        System.TypeCode typeCode;
        QuoteMode quoteMode;
        System.Text.StringBuilder builder;
        BorderInfo rowInfo;
        int rowIndex;
        CellFormat7 format;
        bool noDelimiter, singleChar, filtered;
        string emptyLine;
        int i;
        CellFormatTable2 formats;
        bool useRowFormat;
        ValueBuffer buffer;
        string quoted;
        // In Raw mode, values are written with ToString and the row index comes from the buffer's
        // Capacity instead of the row info.
        bool formatted = options.GetLineEnding() != DisplayMode.Raw;
        CultureData culture = sheet.workbook.GetOwner().GetSettings();
        Condition formatter = culture.GetFormatter();
        bool hideZeros, resetRow, skipPadding;
        CellFormat7 rowFormat;
        MarkedText marked;
        RenderContext3 context = formatter.CreateContext();
        hideZeros = !sheet.workbook.DisplaysZeros();
        bool showFormulas = sheet.workbook.IsShowFormulas();
        delimiter = options.GetDelimiterText();
        if (options.GetQuoteType() == QuoteMode.QuoteAll)
        {
            // In QuoteAll mode each empty field carries a pooled prefix before the delimiter.
            // Otherwise an empty field is just the delimiter.
            emptyField = StringPool.Lookup(-187751711) + delimiter;
        }
        else
        {
            emptyField = delimiter;
        }

        // With an empty delimiter, delimiterChar keeps ',' but is never used to search text, and
        // singleChar stays false.
        noDelimiter = delimiter.Length == 0;
        singleChar = false;
        delimiterChar = ',';
        if (!noDelimiter)
        {
            singleChar = delimiter.Length == 1;
            delimiterChar = delimiter[0];
        }

        filtered = options.Filter != null;
        // resetRow makes the first written row the starting row, so no padding lines come before
        // it. skipPadding suppresses the trailing empty fields at the end of each row.
        resetRow = filtered && options.GetHasHeaderRow() && options.GetEmptyValue().IsEmpty();
        skipPadding = options.GetSkipBlankLines() || filtered && options.GetEmptyValue().IsEmpty();
        quoteMode = options.GetQuoteType();
        specialChars = null;
        // Special characters are needed only in QuoteMinimal mode with a delimiter. A newline,
        // carriage return or quote delimiter is already in the base set, and a backslash or any
        // other single character is added to it. A multi-character delimiter is searched for
        // separately; for example, ";" gives { '"', '\r', '\n', ';' }.
        if (!noDelimiter && quoteMode == QuoteMode.QuoteMinimal)
        {
            if (singleChar)
            {
                switch (delimiterChar)
                {
                case '\n':
                case '\r':
                case '"':
                    specialChars = new char[] { '"', '\r', '\n' };
                    break;
                case '\\':
                    specialChars = new char[] { '"', '\r', '\n', '\\' };
                    break;
                default:
                    specialChars = new char[] { '"', '\r', '\n', delimiterChar };
                    break;
                }
            }
            else
            {
                specialChars = new char[] { '"', '\r', '\n' };
            }
        }

        // row is the next row index expected and column is the next column to write. Gaps between
        // them and the incoming cells are filled with padding.
        row = range.FirstRow;
        firstColumn = range.FirstColumn;
        column = firstColumn;
        lastColumn = range.LastColumn;
        emptyLine = StringPool.Lookup(-187751704);
        if (!filtered || !skipPadding)
        {
            // The padded empty line holds lastColumn - firstColumn empty fields, then the QuoteAll
            // suffix and the end-of-row string. For columns 0–3 with "," as delimiter, it is three
            // commas and the row end.
            if (lastColumn > firstColumn && options.GetEscapeQuotes() && emptyField.Length > 0)
            {
                builder = new System.Text.StringBuilder(emptyField.Length * (lastColumn - firstColumn + 1) + 2);
                for (i = firstColumn; i < lastColumn; ++i)
                {
                    builder.Append(emptyField);
                }

                if (quoteMode == QuoteMode.QuoteAll)
                {
                    builder.Append(StringPool.Lookup(-187751711));
                }

                builder.Append(StringPool.Lookup(-187751704));
                emptyLine = builder.ToString();
            }
        }

        formats = sheet.GetContainer().GetFormatTable();
        rowFormat = null;
        useRowFormat = false;
        {
            BorderInfo rowBuffer = new BorderInfo();
            while (true)
            {
                buffer = cursor.GetSource();
                if (buffer == null)
                {
                    break;
                }

                if (formatted)
                {
                    // A row style replaces column styles only when the row is emphasized and its
                    // style index is above 15.
                    rowInfo = buffer.GetBit(rowBuffer, 11);
                    rowIndex = rowInfo.Index;
                    if (rowInfo.IsEmphasized() && rowInfo.StyleIndex > 15)
                    {
                        rowFormat = formats.GetItem(rowInfo.StyleIndex);
                        useRowFormat = true;
                    }
                    else
                    {
                        useRowFormat = false;
                    }
                }
                else
                {
                    rowIndex = buffer.Capacity();
                }

                // In the reset case the first row fixes the counter and no padding is written.
                if (resetRow)
                {
                    resetRow = false;
                    row = rowIndex;
                }
                else if (row < rowIndex)
                {
                    // Each missing row gets one empty line. For example, row 2 followed by
                    // incoming row 5 writes three lines, for rows 2, 3 and 4.
                    do
                    {
                        writer.Write(emptyLine);
                        ++row;
                    } while (row != rowIndex);
                }

                ++row;
                column = firstColumn;
                while (true)
                {
                    cell = cursor.GetSink();
                    if (cell == null)
                    {
                        break;
                    }

                    // Cells of kind 0 write nothing. The gap they leave is filled when the next
                    // non-empty cell arrives, or by trailing padding.
                    if ((int)cell.Kind != 0)
                    {
                        if (column > firstColumn)
                        {
                            writer.Write(delimiter);
                        }

                        // Each emptyField includes its own delimiter. So, with a at column 0 and b
                        // at column 3, the output is a, then one delimiter, then two empty fields,
                        // then b, which gives "a,,,b".
                        if (cell.Column > column)
                        {
                            do
                            {
                                writer.Write(emptyField);
                                ++column;
                            } while (column != cell.Column);
                        }

                        ++column;
                        text = null;
                        if (showFormulas)
                        {
                            // Formula cells print their formula text, taken from the cursor's
                            // current format. Other cells use ToText with the workbook culture.
                            if (cell.Kind == ValueKind11.Formula)
                            {
                                text = cursor.GetFormat().GetFormulaText();
                            }
                            else
                            {
                                text = cell.ToText(true, culture);
                            }
                        }
                        else
                        {
                            value = cell.Resolve();
                            typeCode = System.TypeCode.String;
                            // Null and error values, and zeros hidden by the workbook's display
                            // setting, set the text directly. The other kinds only choose the type
                            // code used by the formatter.
                            switch (value.Kind)
                            {
                            case ValueKind11.Null:
                                text = string.Empty;
                                break;
                            case ValueKind11.String:
                                typeCode = System.TypeCode.String;
                                break;
                            case ValueKind11.RK:
                                if (hideZeros && (int)value.Value == 0)
                                {
                                    text = string.Empty;
                                }
                                else
                                {
                                    typeCode = System.TypeCode.Int32;
                                }

                                break;
                            case ValueKind11.Error:
                                text = sheet.workbook.GetSourceWorkbook().GetSettings().GetErrorNames().GetText(value.GetErrorCode());
                                break;
                            case ValueKind11.Double:
                                if (hideZeros && NumericText.IsNormalDouble((double)value.Value))
                                {
                                    text = string.Empty;
                                }
                                else
                                {
                                    typeCode = System.TypeCode.Double;
                                }

                                break;
                            case ValueKind11.Bool:
                                typeCode = System.TypeCode.Boolean;
                                break;
                            }

                            if (text == null)
                            {
                                if (formatted)
                                {
                                    // A cell with a style index below 15 uses the row format when
                                    // one applies, otherwise its column's style. Any other cell
                                    // uses its own style.
                                    if (cell.StyleIndex < 15)
                                    {
                                        if (useRowFormat)
                                        {
                                            format = rowFormat;
                                        }
                                        else
                                        {
                                            format = formats.GetItem(sheet.Columns.GetStyleIndex(cell.Column));
                                        }
                                    }
                                    else
                                    {
                                        format = formats.GetItem(cell.StyleIndex);
                                    }

                                    marked = formatter.GetFormat(format).Format(context, typeCode, value.Value);
                                    // A result marked dirty is replaced by a fixed pooled string
                                    // instead of the formatted text.
                                    if (marked.IsDirty())
                                    {
                                        text = StringPool.Lookup(-187751693);
                                    }
                                    else
                                    {
                                        text = marked.ToDisplayString(0, true);
                                        // When WriteHeader is set and the format is
                                        // quote-prefixed, a pooled prefix is put in front of the
                                        // displayed text.
                                        if (options.WriteHeader && format.IsQuotePrefixed())
                                        {
                                            text = StringPool.Lookup(-187750150) + text;
                                        }
                                    }
                                }
                                else
                                {
                                    // Raw mode writes the value's own ToString, without the cell
                                    // format.
                                    text = value.Value.ToString();
                                }
                            }
                        }

                        quote = false;
                        switch (quoteMode)
                        {
                        case QuoteMode.QuoteAll:
                            quote = true;
                            break;
                        case QuoteMode.QuoteMinimal:
                            // QuoteMinimal quotes non-empty text when no delimiter is set, when
                            // the text holds a special character, or, for a multi-character
                            // delimiter, when the text contains the delimiter.
                            if (text.Length >= 1)
                            {
                                if (noDelimiter || text.IndexOfAny(specialChars) > -1)
                                {
                                    quote = true;
                                }
                                else if (!singleChar && text.IndexOf(delimiter) > -1)
                                {
                                    quote = true;
                                }
                            }

                            break;
                        case QuoteMode.QuoteStandard:
                            // QuoteStandard quotes text that starts with '"', contains '\n' or
                            // contains the delimiter. An empty delimiter makes IndexOf return 0,
                            // so every non-empty text is quoted.
                            if (text.Length > 0)
                            {
                                quote = text[0] == '"';
                                if (!quote)
                                {
                                    quote = text.IndexOf('\n') > -1;
                                    if (!quote)
                                    {
                                        quote = text.IndexOf(delimiter) > -1;
                                    }
                                }
                            }

                            break;
                        }

                        if (quote)
                        {
                            // Each occurrence of the first pooled string is replaced by the
                            // second, and the result is then wrapped in the first string on both
                            // sides.
                            quoted = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                            quoted = StringPool.Lookup(-187751795) + quoted + StringPool.Lookup(-187751795);
                            writer.Write(quoted);
                        }
                        else
                        {
                            writer.Write(text);
                        }
                    }
                }

                // A row with no written cell becomes one empty line.
                if (column == firstColumn)
                {
                    writer.Write(emptyLine);
                }
                else
                {
                    // Trailing padding writes one delimiter, then empty fields up to lastColumn.
                    // For example, a row ending at column 1 with lastColumn 3 writes the delimiter
                    // plus one empty field, which covers columns 2 and 3.
                    if (!skipPadding && column <= lastColumn)
                    {
                        writer.Write(delimiter);
                        for (; column < lastColumn; ++column)
                        {
                            writer.Write(emptyField);
                        }

                        if (quoteMode == QuoteMode.QuoteAll)
                        {
                            writer.Write(StringPool.Lookup(-187751711));
                        }
                    }

                    // Every row that had output ends with this end-of-row string.
                    writer.Write(StringPool.Lookup(-187751704));
                }
            }
        }
    }

    public void WriteTo(System.IO.Stream stream)
    {
        // The options come from the workbook settings together with the save format and save
        // options stored at construction.
        CsvOptions options = CsvOptions.CreateOptions(workbook.GetSettings(), saveOptions.GetSaveFormat(), saveOptions);
        WriteSheet(stream, workbook, options);
    }

    public void Dispose()
    {
        // Dispose and Close only drop the references. The stream passed to WriteTo belongs to the
        // caller.
        workbook = null;
        saveOptions = null;
    }

    public void Close()
    {
        workbook = null;
        saveOptions = null;
    }
}
