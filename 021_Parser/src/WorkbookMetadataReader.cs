/*
 * Turns an Aspose.Cells workbook into a flat, pull-based sequence of MetadataGroup events. The
 * sequence opens with an outer start marker, using the same label MetadataSource filters on. Each
 * worksheet then gets a start group with its name, groups for shapes that have text, and a rows
 * container with one group per row and per non-empty cell. The outer end marker closes the
 * sequence after the last sheet. The generating methods only append to the pending queue. ReadNext
 * advances the sheet or row enumerator only when the queue is empty, so each refill expands one
 * sheet header or one row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

sealed class WorkbookMetadataReader : ArchiveEntryBase, IDisposable
{
    /// <summary>
    /// Groups built but not yet returned; ReadNext drains this queue before moving either
    /// enumerator, so output order equals enqueue order.
    /// </summary>
    private readonly Queue<MetadataGroup> pending;

    /// <summary>
    /// Worksheet indices 0 to Count-1; rows is null between sheets and otherwise walks 0 to the
    /// current sheet's MaxDataRow.
    /// </summary>
    private readonly IntRangeEnumerator worksheets;

    private IntRangeEnumerator rows;

    private Aspose.Cells.Workbook workbook;

    public WorkbookMetadataReader(Aspose.Cells.Workbook workbook)
    {
        if (workbook == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844072735));
        }

        this.workbook = workbook;
        worksheets = new IntRangeEnumerator(0, workbook.Worksheets.Count - 1);
        rows = null;
        pending = new Queue<MetadataGroup>();
    }

    public int GetVersion()
    {
        return 1;
    }

    public void Dispose()
    {
        ReleaseResources(disposing: true);
        GC.SuppressFinalize(this);
    }

    public MetadataGroup ReadNext()
    {
        if (pending.Count > 0)
        {
            return pending.Dequeue();
        }

        // A null rows enumerator means no sheet is open: open the next one, or return null to end
        // the stream once sheets run out and the queue is empty.
        if (rows == null)
        {
            if (!worksheets.MoveNext())
            {
                return null;
            }

            StartWorksheet();
            StartRows();
            return this.ReadNext();
        }

        if (rows.MoveNext())
        {
            ProcessRow();
        }
        else
        {
            rows = null;
        }

        return this.ReadNext();
    }

    private void StartRows()
    {
        int maxDataRow = workbook.Worksheets[worksheets.Current.Value].Cells.MaxDataRow;
        // MaxDataRow is -1 for a sheet with no data. In that case no rows enumerator is made, and
        // the sheet's end groups are queued at once. The outer end marker follows if this is the
        // last sheet.
        if (maxDataRow > -1)
        {
            rows = new IntRangeEnumerator(0, maxDataRow);
            return;
        }

        EndWorksheet();
        if (worksheets.GetEnd() == worksheets.Current)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076642)));
        }
    }

    /// <summary>
    /// Rewinds to the first sheet and drops queued groups; the workbook itself is kept.
    /// </summary>
    public void Reset()
    {
        worksheets.Reset();
        rows = null;
        pending.Clear();
    }

    private void ReleaseResources(bool disposing)
    {
        if (disposing && workbook != null)
        {
            workbook = null;
        }
    }

    private void StartWorksheet()
    {
        int? current = worksheets.Current;
        // The outer start marker goes out only before the first worksheet.
        if (current.Value == worksheets.GetStart())
        {
            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076642)));
        }

        string name = workbook.Worksheets[worksheets.Current.Value].Name;
        string text = name;
        IList<GalnoRas.Parser.Data.MetadataItem> list = null;
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844101889), text);
        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075171), null, list));
        ProcessShapes();
        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844076943)));
    }

    private void ProcessShapes()
    {
        foreach (Aspose.Cells.Drawing.Shape shape in workbook.Worksheets[worksheets.Current.Value].Shapes)
        {
            string text = shape.Text;
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }

            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844071605)));
            Aspose.Cells.Hyperlink hyperlink = shape.Hyperlink;
            if (hyperlink != null)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.GetString(844077124), new GalnoRas.Parser.Data.MetadataItem[] { new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844077172), hyperlink.Address) }));
            }

            pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075222)));
            foreach (Aspose.Cells.FontSetting character in shape.GetCharacters())
            {
                // Each font run covers StartIndex to StartIndex+Length-1 of the shape text, e.g.
                // StartIndex 3 and Length 4 give characters 3 to 6.
                EnqueueText(character.Font, text.Substring(character.StartIndex, character.Length));
            }

            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075222)));
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844071605)));
        }
    }

    private void ProcessRow()
    {
        if (rows == null || !rows.Current.HasValue)
        {
            throw new InvalidOperationException();
        }

        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075248)));
        // Every row from 0 to MaxDataRow gets a start and end pair, even a row with no text cells.
        foreach (Aspose.Cells.Cell cell in workbook.Worksheets[worksheets.Current.Value].Cells.Rows[rows.Current.Value])
        {
            ProcessCell(cell);
        }

        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075248)));
        bool isLastRow = rows.Current.Value == rows.GetEnd();
        bool isLastWorksheet = worksheets.Current.Value == worksheets.GetEnd();
        // On the last row, the sheet's end groups follow the row's end group. On the last row of
        // the last sheet, the outer end marker follows them.
        if (isLastRow)
        {
            EndWorksheet();
        }

        if (isLastRow && isLastWorksheet)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076642)));
        }
    }

    private void EndWorksheet()
    {
        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844076943)));
        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075171)));
    }

    private void ProcessCell(Aspose.Cells.Cell cell)
    {
        string stringValue = cell.StringValue;
        // Cells whose string value is null or empty emit no groups.
        if (string.IsNullOrEmpty(stringValue))
        {
            return;
        }

        Aspose.Cells.Range mergedRange = cell.GetMergedRange();
        // An unmerged cell spans 1 by 1; a cell in a merged block of 2 rows by 3 columns reports
        // rowSpan 2 and columnSpan 3.
        int rowSpan = ((object)mergedRange == null) ? 1 : mergedRange.RowCount;
        int columnSpan = ((object)mergedRange == null) ? 1 : mergedRange.ColumnCount;
        IList<GalnoRas.Parser.Data.MetadataItem> list = null;
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098438), cell.Row);
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098487), cell.Column);
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098465), rowSpan);
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098135), columnSpan);
        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075259), null, list));
        Aspose.Cells.Hyperlink hyperlink = FindHyperlink(cell.Row, cell.Column);
        if (hyperlink != null)
        {
            pending.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.GetString(844077124), new GalnoRas.Parser.Data.MetadataItem[] { new GalnoRas.Parser.Data.MetadataItem(ResourceStrings.GetString(844077172), hyperlink.Address) }));
        }

        pending.Enqueue(new MetadataGroup(ElementKind.Start, ResourceStrings.GetString(844075222)));
        // Without rich-text runs, the whole value is emitted in the cell's display font; with
        // runs, each substring keeps its own font.
        if (cell.GetCharacters() == null)
        {
            EnqueueText(cell.GetDisplayStyle().Font, stringValue);
        }
        else
        {
            foreach (Aspose.Cells.FontSetting character in cell.GetCharacters())
            {
                EnqueueText(character.Font, stringValue.Substring(character.StartIndex, character.Length));
            }
        }

        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075222)));
        pending.Enqueue(new MetadataGroup(ElementKind.End, ResourceStrings.GetString(844075259)));
    }

    private Aspose.Cells.Hyperlink FindHyperlink(int row, int column)
    {
        foreach (Aspose.Cells.Hyperlink hyperlink in workbook.Worksheets[worksheets.Current.Value].Hyperlinks)
        {
            // Bounds are inclusive and the first matching hyperlink wins, e.g. an area of rows 2
            // to 4 and columns 0 to 1 matches row 3, column 1.
            if (hyperlink.Area.StartRow <= row && row <= hyperlink.Area.EndRow && hyperlink.Area.StartColumn <= column && column <= hyperlink.Area.EndColumn)
            {
                return hyperlink;
            }
        }

        return null;
    }

    private void EnqueueText(Aspose.Cells.Font font, string text)
    {
        IList<GalnoRas.Parser.Data.MetadataItem> list = null;
        // Italic and bold come from the run's font, and the same list object is attached to every
        // line item of this run.
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098500), font.IsItalic);
        list = MetadataHelpers.AddMetadata(list, ResourceStrings.GetString(844098513), font.IsBold);
        // Example: "a\n\nb" splits into "a", "" and "b", giving item a, two separator items, then
        // item b; a '\r' before '\n' stays part of its line.
        string[] lines = text.Split('\n');
        int index = 0;
        while (index < lines.Length)
        {
            if (!string.IsNullOrEmpty(lines[index]))
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.GetString(844076558), lines[index], list));
            }

            if (index + 1 < lines.Length)
            {
                pending.Enqueue(new MetadataGroup(ElementKind.Item, ResourceStrings.GetString(844076551)));
            }

            index++;
        }
    }
}
