/*
 * Turns the body of the document's first section into text through formatter objects from the
 * provider. Render walks the body's child nodes. Paragraphs become formatted runs, with a list
 * label or a heading level. Tables become rows of cells whose column widths come from layout
 * column boundaries, and each cell's content is walked the same way. The walk stops at the first
 * node whose start page is beyond pageLimit. When a cutoff tracker is given, it can replace a
 * paragraph with an evaluation message once and blank the paragraphs after it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal sealed class DocumentTextRenderer
{
    private readonly LayoutCollector layoutCollector;
    private readonly int? pageLimit; // max pages limit (null = unlimited)
    private readonly LengthTracker cutoffTracker; // watermark cutoff tracker (may be null)

    private readonly SignatureProviderBase2 provider;
    private readonly UrlBuilderBase urlBuilder;

    private DocumentTextRenderer(int? maxPages, SignatureProviderBase2 layout, LayoutCollector collector, LengthTracker watermarkCutoffTracker)
    {
        pageLimit = maxPages;
        provider = layout;
        layoutCollector = collector;
        cutoffTracker = watermarkCutoffTracker;
        // A single URL builder serves every run rendering and the evaluation message for this
        // renderer.
        urlBuilder = provider.CreateSigner();
    }

    public static string Render(int? maxPages, SignatureProviderBase2 layout, LayoutCollector collector, LengthTracker watermarkCutoffTracker)
    {
        return new DocumentTextRenderer(maxPages, layout, collector, watermarkCutoffTracker).Render();
    }

    private string Render()
    {
        Body body = layoutCollector.Document.FirstSection.Body;
        int? index = null;
        return Process(body, index);
    }

    /// <summary>
    /// Determines the first character (level) of a list item
    /// </summary>
    private static char GetFirstLevelCharacter(ListFormat lf)
    {
        // NumberFormat must be non-empty, because index 0 is read without a check; the code 61623
        // is replaced with '·', and any other character is returned as is.
        char currentListItemLevelDef = lf.ListLevel.NumberFormat[0];
        if (currentListItemLevelDef == 61623)
        {
            return '·';
        }

        return currentListItemLevelDef;
    }

    /// <summary>
    /// Determines if the list item is an ordered list
    /// </summary>
    private static ReadMode GetListMode(ListFormat lf)
    {
        // Only the Bullet style counts as unordered; every other number style is treated as
        // ordered.
        if (lf.ListLevel.NumberStyle == NumberStyle.Bullet)
        {
            return ReadMode.Unordered;
        }

        return ReadMode.Ordered;
    }

    /// <summary>
    /// Returns the heading level of a paragraph style (H1..H6)
    /// </summary>
    private static string GetHeadingLevel(Paragraph paragraph)
    {
        if (paragraph == null || paragraph.ParagraphFormat == null)
        {
            return string.Empty;
        }

        // Style identifiers 1 to 6 become "H1" to "H6"; for example, 3 gives "H3". Any other
        // identifier gives an empty string.
        int id = (int)paragraph.ParagraphFormat.StyleIdentifier;
        if (id < 1 || id > 6)
        {
            return string.Empty;
        }

        return "H" + id;
    }

    private static string RenderListItem(FormatterBase w, ListFormat lf, string text, int? positionY)
    {
        StyleKey listDefiniton = GetListLevelInfo(lf);
        SourceDescriptor listDefinitionInfo = new SourceDescriptor(text, listDefiniton);
        return w.Render(listDefinitionInfo, new TextLayoutOptions(positionY));
    }

    private static StyleKey GetListLevelInfo(ListFormat lf)
    {
        int displayLevelNumber = lf.ListLevelNumber;
        char firstLevelCharacter = GetFirstLevelCharacter(lf);
        return new StyleKey(GetListMode(lf), displayLevelNumber, firstLevelCharacter);
    }

    private static int ToColumnWidth(double d)
    {
        // Divides by 5 and rounds with Math.Round's default to-even rule: 72 gives 14, and 62.5
        // gives 12.
        return (int)Math.Round(d / 5);
    }

    private static int? SumPositions(ProcessorBase posStructs, int startCol, int colSpan)
    {
        // Adds the widths of colSpan columns starting at startCol. Null entries count as 0 once a
        // total exists, and leading nulls are skipped. For example, widths [14, null, 10] from
        // column 0 with span 3 give 24. The result is null when colSpan is 0 or every entry is
        // null.
        int? res = null;
        for (int i = 0; i < colSpan; i++)
        {
            int? tmpPositionY = posStructs.GetState()[startCol + i];
            if (res == null)
            {
                res = tmpPositionY;
                continue;
            }

            res += tmpPositionY ?? 0;
        }

        return res;
    }

    /// <summary>
    /// Merges two formatted values; non-null takes precedence
    /// </summary>
    private static PathSegment Merge(PathSegment a, PathSegment b)
    {
        if (a != null)
        {
            return a;
        }

        return b;
    }

    private string Process(CompositeNode cnode, int? positionY)
    {
        StringBuilder strBuilder = new StringBuilder();
        Process(strBuilder, cnode, positionY);
        return strBuilder.ToString();
    }

    private void Process(StringBuilder strBuilder, CompositeNode cnode, int? positionY)
    {
        // A new formatter is created for each composite node, so its separator state covers only
        // this node's children.
        FormatterBase w = provider.CreateVerifier();
        foreach (Node child in cnode.GetChildNodes(NodeType.Any, false))
        {
            // The method returns rather than skipping, so the first child past the page limit ends
            // the walk of this whole node.
            if (pageLimit != null && DocumentLoader2.GetStartPage(layoutCollector, child) > pageLimit)
            {
                return;
            }

            // List-item paragraphs never get a block separator, and no separator is added before
            // the formatter has received content.
            if (child is not Paragraph { IsListItem: true } && !w.IsEmpty())
            {
                strBuilder.Append(w.GetBlockSeparator());
            }

            Process(strBuilder, w, child, positionY);
        }
    }

    private void Process(StringBuilder strBuilder, FormatterBase w, Node child, int? positionY)
    {
        // Node types other than tables and paragraphs add nothing to the text.
        switch (child.NodeType)
        {
            case NodeType.Table:
                strBuilder.Append(Process(child as Table, positionY));
                break;
            case NodeType.Paragraph:
                strBuilder.Append(Process(w, child as Paragraph, positionY));
                break;
        }
    }

    private string Process(FormatterBase w, Paragraph paragraph, int? positionY)
    {
        string outputText;
        if (paragraph.IsListItem)
        {
            StyleKey displayedListLevelInfo = GetListLevelInfo(paragraph.ListFormat);
            // The runs are laid out at the position the formatter gives for the list label, while
            // the item as a whole is rendered at the caller's positionY.
            int? currentPositionY = w.GetListLabelPosition(displayedListLevelInfo, new TextLayoutOptions(positionY));
            outputText = Process(paragraph.Runs, new TextLayoutOptions(currentPositionY, null, null, true));
            outputText = RenderListItem(w, paragraph.ListFormat, outputText, positionY);
        }
        else
        {
            TextLayoutOptions paraParams = new TextLayoutOptions(positionY, 2, GetHeadingLevel(paragraph));
            outputText = Process(paragraph.Runs, paraParams);
        }
        if (cutoffTracker != null)
        {
            // When HasRoom is true after appending: if it was already true before, the paragraph
            // becomes empty; if it turned true with this paragraph, the evaluation message
            // replaces it. The message therefore appears once, at the change, and every later
            // paragraph is blank.
            bool cutoffWasSet = cutoffTracker.HasRoom();
            cutoffTracker.AppendText(outputText);
            if (cutoffTracker.HasRoom())
            {
                outputText = cutoffWasSet ? string.Empty : urlBuilder.BuildUrl(EvaluationMessages2.GetEvaluationMessage(), TextLayoutOptions.Default);
            }
        }
        return outputText;
    }

    private string Process(Table table, int? positionY)
    {
        ProcessorBase posStructs = provider.CreateOptions();
        StringBuilder strBuilder = new StringBuilder();
        Process(strBuilder, table, posStructs, positionY);
        // The name from the options object is appended after all rendered rows.
        strBuilder.Append(posStructs.GetName());
        return strBuilder.ToString();
    }

    private void Process(StringBuilder strBuilder, Table table, ProcessorBase posStructs, int? positionY)
    {
        List<Row> rows = GetValidRows(table);
        // Each column runs from one sorted boundary to the next, and the last column runs to
        // docWidth. For example, boundaries 0, 100 and 250 with docWidth 400 give widths 100, 150
        // and 150, stored as 20, 30 and 30.
        SortedIntSet tc = DocumentLoader2.GetColumnBoundaries(layoutCollector, rows, out int docWidth);
        for (int tci = 0; tci < tc.Count(); tci++)
        {
            int curr = tc.GetAt(tci);
            int next = tci + 1 < tc.Count() ? tc.GetAt(tci + 1) : docWidth;
            int width = next - curr;

            posStructs.GetState()[tci] = ToColumnWidth(width);
        }

        DocumentLoader2.CellCursor tcb = new DocumentLoader2.CellCursor(layoutCollector.Document);
        for (int i = 0; i < rows.Count; i++)
        {
            Row row = rows[i];
            // The start position is reset for every row, so each row's first cell takes its left
            // edge from layout and later cells add the widths before them.
            int? rowStartPos = null;
            TableRow tableBlock = new TableRow(i);

            foreach (Cell cell in row.Cells)
            {
                rowStartPos = Process(tcb, rowStartPos, cell);

                // The cell starts at the column whose boundary equals its left edge, and it spans
                // as many boundaries as fall within its width.
                int start = tc.IndexOfValue(rowStartPos.Value);
                int length = tc.CountInRange(rowStartPos.Value, DocumentLoader2.ToLayoutUnits(cell.CellFormat.Width));
                int? cellStartPositionY = SumPositions(posStructs, start, length);

                tableBlock.AddCell(new TableCell(
                    i,
                    start,
                    Process(cell, cellStartPositionY),
                    Alignment.Left,
                    1,
                    length));

                // Moving by the cell's width gives the next cell's left edge without another
                // layout lookup.
                rowStartPos += DocumentLoader2.ToLayoutUnits(cell.CellFormat.Width);
            }

            TextLayoutOptions tableParams = new TextLayoutOptions(positionY);
            strBuilder.Append(posStructs.Render(tableBlock, tableParams));
        }
    }

    private int? Process(DocumentLoader2.CellCursor tcb, int? rowStartPos, Cell cell)
    {
        if (rowStartPos == null)
        {
            // The left edge is read from layout only for a row's first cell; later calls return
            // the running position unchanged.
            tcb.SetCurrent(DocumentLoader2.GetLayoutEntity(layoutCollector, cell.FirstParagraph));
            tcb.Advance();
            rowStartPos = DocumentLoader2.ToLayoutUnits(tcb.GetCurrent().Left);
        }

        return rowStartPos;
    }

    private List<Row> GetValidRows(Table table)
    {
        List<Row> validRows = new List<Row>();
        foreach (Node nrow in table.Rows)
        {
            Row row = nrow as Row;
            if (row != null)
            {
                // Rows from the first one past the page limit onward are dropped, together with
                // all rows after it.
                if (pageLimit != null && DocumentLoader2.GetStartPage(layoutCollector, row) > pageLimit)
                {
                    return validRows;
                }

                validRows.Add(row);
            }
        }

        return validRows;
    }

    private string Process(RunCollection runCollection, TextLayoutOptions paraParams)
    {
        string hyperlink = null;
        PathSegment runSumFormattedText = null;
        PathSegment link = null;
        for (int i = 0; i < runCollection.Count; i++)
        {
            Run run = runCollection[i];
            // A run right after a FieldStart holds a field code; it is parsed for a hyperlink
            // target and adds no text itself.
            if (run.Text != null &&
                run.PreviousSibling != null &&
                run.PreviousSibling.NodeType == NodeType.FieldStart)
            {
                // Subtracts the 12-character prefix and the 2-character suffix. For the text `
                // HYPERLINK "abc" ` (17 characters), this gives 3, so the Substring returns abc.
                int hyperlinkUrlLen = run.Text.Length - " HYPERLINK \"".Length - "\" ".Length;
                hyperlink = hyperlinkUrlLen <= 0 || !run.Text.StartsWith(" HYPERLINK \"", StringComparison.Ordinal) || !run.Text.EndsWith("\" ", StringComparison.Ordinal)
                    ? null
                    : run.Text.Substring(" HYPERLINK \"".Length, hyperlinkUrlLen);
            }
            else
            {
                // Vertical-tab characters become Environment.NewLine, and the bold and italic
                // flags travel with each piece of text.
                link = link == null
                    ? new PathSegment(run.Text.Replace("\x0b", Environment.NewLine), hyperlink,
                        new TwoFlagValue(run.Font.Bold, run.Font.Italic))
                    : link.Append(run.Text.Replace("\x0b", Environment.NewLine), hyperlink,
                        new TwoFlagValue(run.Font.Bold, run.Font.Italic));
                // A parsed hyperlink applies only to the first text run after its field code.
                hyperlink = null;
                // Merge keeps the first non-null value, so runSumFormattedText is not replaced
                // once set.
                runSumFormattedText = Merge(runSumFormattedText, link);
            }
        }

        // A paragraph with no text runs renders as an empty string.
        if (runSumFormattedText != null)
        {
            return urlBuilder.Render(runSumFormattedText, paraParams);
        }

        return string.Empty;
    }
}
