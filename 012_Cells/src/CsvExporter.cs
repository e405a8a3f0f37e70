/*
 * Writes one worksheet, chosen by bcwn, to a stream as delimited text rows framed by an empty row
 * and a dash row built from the same delimiters. WriteTo sets up a row source: a RowCursor, or one
 * made from a FormulaContext2 when handler.basb is set. It switches workbook modes for the export
 * and restores them in a finally block. WriteRows pulls rows with GetSource and their cells with
 * GetSink, filling row and column gaps with empty units so every line has one unit per column in
 * range.
 */
using System;
using System.IO;
using System.Text;

internal sealed class CsvExporter : WriterBase, IDisposable
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook workbook;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private MarkdownHandler handler;

    internal CsvExporter(Workbook workbook, SaveOptions saveOptions)
    {
        this.workbook = workbook;
        this.handler = MarkdownHandler.arph(this.workbook.GetSettings(), saveOptions);
    }

    public void WriteTo(Stream stream)
    {
        Workbook3 thisWorksheets = this.workbook.GetWorksheets();
        Worksheet2 innerSheet = thisWorksheets[thisWorksheets.bcwn()].opj();
        ContentList fileStream = null;
        FormulaContext2 basicMemory = null;
        IDocumentFactory rowIterator;
        if (this.handler.basb != null)
        {
            // When basb rejects the workbook, nothing is written to the stream.
            if (!this.handler.basb.rhp(innerSheet.workbook.orp()))
            {
                return;
            }
            fileStream = new ContentList(innerSheet.workbook.oph(), DocumentFormat.Csv);
            basicMemory = new FormulaContext2(fileStream, this.handler.basb);
            if (this.handler.arpi() == (DisplayMode)2)
            {
                thisWorksheets.bcvn((CellFormatTable2)new CoreProperties(basicMemory));
            }
            else
            {
                thisWorksheets.bcvn((CellFormatTable2)new dys(fileStream));
            }
            thisWorksheets.bcvn((IItemStore)new NameTable(basicMemory));
            rowIterator = basicMemory.abxv(innerSheet.workbook);
        }
        else
        {
            rowIterator = new RowCursor(innerSheet.workbook);
        }

        // The writer is flushed but never disposed, so the caller's stream stays open after the
        // export.
        StreamWriter writer = this.handler.arpe ? new StreamWriter(stream) : new StreamWriter(stream, this.handler.arph());

        // The token captured here is passed complemented to opp in the finally block. This undoes
        // the mode changes made for the export even when writing throws, and the content list is
        // released there too.
        HandleToken flags = innerSheet.workbook.onl.bdvw();
        try
        {
            // The ScaledBinSeries is created only when mode 2 is not already set, and that mode is
            // then turned on.
            if (!innerSheet.workbook.onl.bdvw((ModeKind4)2))
            {
                innerSheet.aies = new ScaledBinSeries(innerSheet, 16383);
                innerSheet.workbook.onl.bdvw(FlagHelper.Combine((LayoutFlags)0, (ModeKind4)2));
            }
            innerSheet.workbook.opc(FlagHelper.Combine((LayoutFlags)1048577, (ModeKind4)4));
            this.WriteRows(writer, innerSheet, rowIterator);
        }
        finally
        {
            innerSheet.workbook.opp(~flags);
            if (fileStream != null)
            {
                fileStream.ayzs();
            }
        }

        writer.Flush();
    }


    /// <summary>
    /// Dispose and Close both only drop the references, so WriteTo cannot be used after either one.
    /// </summary>
    public void Dispose()
    {
        this.workbook = null;
        this.handler = null;
    }

    public void Close()
    {
        this.workbook = null;
        this.handler = null;
    }

    private void WriteRows(StreamWriter writer, Worksheet2 sheet, IDocumentFactory rows)
    {
        // When arpi() returns 0, values are written with ToString instead of through cell formats.
        bool useFormats = this.handler.arpi() != 0;

        CultureData settings = sheet.workbook.oph().apni();
        Condition formatter = settings.bsnp();
        RenderContext3 renderContext = formatter.bryx();

        // skipZeros makes numeric zeros of RK or Double type come out as empty cells.
        bool skipZeros = !sheet.workbook.opx();
        bool writeFormulas = sheet.workbook.opp();

        string quote = StringPool.Lookup(-187699752);
        string separator = StringPool.Lookup(-187942083);

        int rowStart = 0;
        int columnStart = 0;
        int rowEnd = sheet.aihi() + 1;
        int columnEnd = sheet.aihk() + 1;
        int writtenRows = 0;
        // When bmnr returns areas, only the first one bounds the output. Otherwise the range runs
        // from 0 up to the last used row and column.
        CellRange4[] areas = sheet.workbook.oqm().bmnr(false);
        if (areas != null)
        {
            CellRange4 area = areas[0];
            rowStart = area.FirstColumn();
            columnStart = area.FirstRow();
            rowEnd = rowStart + area.Width();
            columnEnd = columnStart + area.Height();
        }
        string newLine = this.handler.arpk();
        int column = 0;
        // Built once and reused for every missing row: the leading quote, one separator per column
        // and the handler's arpg ending.
        string emptyRow = this.BuildEmptyRow(quote, separator, columnEnd - columnStart);
        // With arpc unset, an empty header row and a dash row come first. With arpc set, the first
        // data row acts as the header and the dash row follows it. If that first row is not
        // rowStart, the empty header row and dash row are written before it instead.
        bool headerPending = this.handler.arpc;
        if (!headerPending)
        {
            writer.Write(emptyRow);
            writer.Write(this.BuildDashRow(quote, columnEnd - columnStart));
        }
        sheet.aihd().bcxz();
        CellFormatTable2 formats = sheet.aihd().bcxe();
        CellFormat7 rowFormat = null;
        bool hasRowFormat = false;
        BorderInfo rowInfo = new BorderInfo();
        while (true)
        {
            ValueBuffer row = rows.GetSource();
            if (row == null)
            {
                break;
            }
            int rowIndex;
            if (useFormats)
            {
                // With formats, the row index comes from the bit info. A row format is used only
                // when the row is emphasized and its style index is above 15.
                BorderInfo info = row.GetBit(rowInfo, 11);
                rowIndex = info.andf;
                if (info.IsEmphasized() && info.andi > 15)
                {
                    rowFormat = formats.afmd(info.andi);
                    hasRowFormat = true;
                }
                else
                {
                    hasRowFormat = false;
                }
            }
            else
            {
                rowIndex = row.Capacity();
            }
            // Rows past the range are clamped to rowEnd, so padding stops there and the loop then
            // ends.
            if (rowIndex >= rowEnd)
            {
                rowIndex = rowEnd;
            }
            // Pads missing rows. For example, after row 0 is written writtenRows is 1, so a next
            // row at index 3 first adds two empty rows.
            if (writtenRows < rowIndex)
            {
                do
                {
                    writer.Write(emptyRow);
                    writtenRows++;
                }
                while (writtenRows != rowIndex);
            }
            if (rowIndex >= rowEnd)
            {
                break;
            }
            if (headerPending && rowIndex != rowStart)
            {
                writer.Write(emptyRow);
                writer.Write(this.BuildDashRow(quote, columnEnd - columnStart));
                headerPending = false;
            }
            writtenRows++;
            column = columnStart;
            writer.Write(quote);
            // Each written cell is followed by quote and each skipped column by separator, so a
            // full row has the same shape as emptyRow.
            while (true)
            {
                CellValue2 cell = rows.GetSink();
                if (cell == null)
                {
                    break;
                }
                // Cells whose akts is 0 are skipped and use no column.
                if (cell.akts != 0)
                {
                    int cellColumn = cell.aktq;
                    if (cellColumn >= columnEnd)
                    {
                        cellColumn = columnEnd;
                    }
                    // column is the next unwritten column, so with column at 2 and the next cell
                    // in column 5, three separators are written first.
                    if (cellColumn > column)
                    {
                        do
                        {
                            writer.Write(separator);
                            column++;
                        }
                        while (column != cellColumn);
                    }
                    if (cellColumn >= columnEnd)
                    {
                        break;
                    }
                    column++;
                    string text = null;
                    if (writeFormulas)
                    {
                        if (cell.akts == ValueKind11.Formula)
                        {
                            text = rows.GetFormat().tqm();
                        }
                        else
                        {
                            text = cell.aktw(true, settings);
                        }
                    }
                    else
                    {
                        CellValue2 value = cell.akua();
                        TypeCode typeCode = TypeCode.String;
                        switch (value.akts)
                        {
                            case ValueKind11.Null:
                                text = string.Empty;
                                break;
                            case ValueKind11.String:
                                typeCode = TypeCode.String;
                                break;
                            case ValueKind11.RK:
                                if (skipZeros && ((int)value.aktt == 0))
                                {
                                    text = string.Empty;
                                }
                                else
                                {
                                    typeCode = TypeCode.Int32;
                                }
                                break;
                            case ValueKind11.Error:
                                text = sheet.workbook.opi().apni().bsns().yon(value.akue());
                                break;
                            case ValueKind11.Double:
                                if (skipZeros && ((double)value.aktt == 0))
                                {
                                    text = string.Empty;
                                }
                                else
                                {
                                    typeCode = TypeCode.Double;
                                }
                                break;
                            case ValueKind11.Bool:
                                typeCode = TypeCode.Boolean;
                                break;
                        }
                        if (text == null)
                        {
                            if (useFormats)
                            {
                                CellFormat7 format;
                                // Style indexes below 15 use the row format, or the column's
                                // format from aiet.omw when the row has none. Higher indexes use
                                // the cell's own format.
                                if (cell.aktr < 15)
                                {
                                    format = hasRowFormat ? rowFormat : formats.afmd(sheet.aiet.omw(cell.aktq));
                                }
                                else
                                {
                                    format = formats.afmd(cell.aktr);
                                }
                                MarkedText formatted = formatter.bryl(format).pac(renderContext, typeCode, value.aktt);
                                // A dirty result is replaced by a fixed pooled string instead of
                                // the formatted text.
                                if (formatted.IsDirty())
                                {
                                    text = StringPool.Lookup(-187942140);
                                }
                                else
                                {
                                    text = formatted.ToDisplayString(0, true);
                                }
                            }
                            else
                            {
                                text = value.aktt.ToString();
                            }
                        }
                    }
                    // Occurrences of the delimiter in the text are replaced, a second pooled
                    // string is removed and line feeds become spaces, so cell text cannot break
                    // the row layout.
                    writer.Write(text.Replace(StringPool.Lookup(-187699752), StringPool.Lookup(-187942130)).Replace(StringPool.Lookup(-187706211), string.Empty).Replace('\n', ' '));
                    writer.Write(quote);
                }
            }
            // Pads the remaining columns so that short rows still have one unit per column.
            if (column < columnEnd)
            {
                for (; column < columnEnd; column++)
                {
                    writer.Write(separator);
                }
            }
            writer.Write(newLine);
            // Reached only when the first row was rowStart: the dash row is written right after
            // that header row.
            if (headerPending)
            {
                headerPending = false;
                writer.Write(this.BuildDashRow(quote, columnEnd - columnStart));
            }
        }
    }

    /// <summary>
    /// The capacity is only an estimate, because the appended arpg is not counted.
    /// </summary>
    private string BuildEmptyRow(string prefix, string cell, int count)
    {
        StringBuilder builder = new StringBuilder(cell.Length * count + prefix.Length);
        builder.Append(prefix);
        for (int i = 0; i < count; i++)
        {
            builder.Append(cell);
        }
        builder.Append(this.handler.arpg);
        return builder.ToString();
    }

    /// <summary>
    /// Writes a quote followed by '-' for each column, then a closing quote and arpg. For example,
    /// 3 columns give three such pairs before the closing quote.
    /// </summary>
    private string BuildDashRow(string quote, int count)
    {
        StringBuilder builder = new StringBuilder((quote.Length + 1) * (count + 1));
        for (int i = 0; i < count; i++)
        {
            builder.Append(quote);
            builder.Append('-');
        }
        builder.Append(quote);
        builder.Append(this.handler.arpg);
        return builder.ToString();
    }

}
