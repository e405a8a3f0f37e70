// ReSharper disable All
using System;
#if !CLOUD_COMPATIBLE
using Aspose.Slides;
#endif

internal sealed class SlideTextExtractor
{
#if !CLOUD_COMPATIBLE
    private readonly Presentation document;
    private readonly IntRangeEnumerator pageAreas;
    private readonly TextFormatterBase formatter;
    private readonly ReadOnlyHandler handler;
    private readonly LengthTracker lengthTracker;

    private SlideTextExtractor(Presentation document, int? startPageNumber, ReadOnlyHandler handler)
    {
        this.lengthTracker = CapacityLimits.IsLicensed() ? null : new LengthTracker();
        this.formatter = handler.CreateWriter();
        this.document = document;
        this.handler = handler;
        this.pageAreas = new IntRangeEnumerator(startPageNumber != null ? startPageNumber.Value : 0, startPageNumber != null ? startPageNumber.Value : new PageLimiter().ClampIndex(document.Slides.Count - 1));
    }

    public static string ExtractPresentationText(Presentation document, int? startPageNumber, ReadOnlyHandler handler)
    {
        return new SlideTextExtractor(document, startPageNumber, handler).Extract();
    }

    private static FormatKey ConvertToListItemInfo(IParagraphFormatEffectiveData paragraphFormat)
    {
        switch (paragraphFormat.Bullet.Type)
        {
            case BulletType.Numbered:
                return new FormatKey(TextListItemType.Ordered, paragraphFormat.Depth);
            case BulletType.Symbol:
            case BulletType.Picture:
                return new FormatKey(TextListItemType.Unordered, paragraphFormat.Depth);
            default:
                return null;
        }
    }

    private static string RemoveEndsOfLines(string text)
    {
        if (text != null)
        {
            return text.Replace(ResourceStrings.azv(844076592), Environment.NewLine);
        }
        return string.Empty;
    }

    private string Extract()
    {
        int? index = null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        while (this.pageAreas.MoveNext())
        {
            var slide = this.document.Slides[(index = this.pageAreas.Current).Value];
            this.ExtractFromTables(sb, slide.Shapes, ParserSettings2.Empty);
        }

        if (this.lengthTracker != null && !this.lengthTracker.HasRoom())
        {
            sb.Append(this.formatter.FormatWith(ResourcePaths.GetLogPath(), ParserSettings2.Empty));
        }

        return sb.ToString();
    }

    private void ExtractFromTables(System.Text.StringBuilder sb, IShapeCollection shapes, ParserSettings2 listItemLevel)
    {
        if (shapes == null)
        {
            return;
        }

        for (int i = 0; i < shapes.Count; i++)
        {
            if (shapes[i] is AutoShape)
            {
                // Extract the text within a shape. 
                this.ExtractFromTextFrame(sb, (shapes[i] as AutoShape).TextFrame, ParserSettings2.Empty);
            }
            else if (shapes[i] is Table)
            {
                this.ExtractFromTable(sb, shapes[i] as Table, null);
            }
            else if (shapes[i] is GroupShape)
            {
                // Extract the text within a shape. 
                this.ExtractFromTables(sb, (shapes[i] as GroupShape).Shapes, listItemLevel);
            }
        }
    }

    private void ExtractFromTextFrame(System.Text.StringBuilder sb, ITextFrame textFrame, ParserSettings2 listItemLevel)
    {
        if (textFrame == null)
        {
            return;
        }

        ExtractorBase activeItemLevel = this.handler.CreateReader();

        for (int i = 0; i < textFrame.Paragraphs.Count; i++)
        {
            var paragraph = textFrame.Paragraphs[i];
            string text = ExtractTextFromParagraph(sb, listItemLevel, activeItemLevel, paragraph);
            if (!string.IsNullOrEmpty(text))
            {
                ExtractFromParagraph(sb, listItemLevel, activeItemLevel, paragraph, text);
            }
        }

        if (!activeItemLevel.IsEmpty())
        {
            sb.Append(activeItemLevel.GetName());
        }
    }

    private void ExtractFromParagraph(System.Text.StringBuilder sb, ParserSettings2 listItemLevel, ExtractorBase activeItemLevel, IParagraph paragraph, string text)
    {
        var paragraphFormat = paragraph.ParagraphFormat.GetEffective();

        if (paragraphFormat == null || paragraphFormat.Bullet.Type == BulletType.None)
        {
            if (!activeItemLevel.IsEmpty())
            {
                sb.Append(activeItemLevel.GetName());
            }
            sb.Append(this.formatter.FormatWith(text, listItemLevel));
        }
        else
        {
            FormatKey info = ConvertToListItemInfo(paragraphFormat);
            ParserSettings2 itemLevel = new ParserSettings2(activeItemLevel.GetCount(info, listItemLevel), default(int?), null, true);
            NamedOptions line = new NamedOptions(formatter.FormatWith(text, itemLevel), info);
            sb.Append(activeItemLevel.ProcessTarget(line, listItemLevel));
        }
    }

    private string ExtractTextFromParagraph(System.Text.StringBuilder sb, ParserSettings2 listItemLevel, ExtractorBase activeItemLevel, IParagraph paragraph)
    {
        string text = RemoveEndsOfLines(paragraph.Text);

        if (this.lengthTracker != null)
        {
            var hasNotes = this.lengthTracker.HasRoom();
            this.lengthTracker.Append(text);
            if (this.lengthTracker.HasRoom())
            {
                if (!hasNotes)
                {
                    if (!activeItemLevel.IsEmpty())
                    {
                        sb.Append(activeItemLevel.GetName());
                    }
                    sb.Append(this.formatter.FormatWith(ResourcePaths.GetLogPath(), listItemLevel));
                }
            }

            if (this.lengthTracker.HasRoom())
            {
                text = string.Empty;
            }
        }

        return text;
    }

    private void ExtractFromTable(System.Text.StringBuilder sb, Table table, int? rowHeight)
    {
        if (table == null)
        {
            return;
        }

        // Get the text within each cell of the table.
        ChildBase tableColumnWidthCollection = this.handler.CreateHandler();

        for (int columnIndex = 0; columnIndex < table.Columns.Count; columnIndex++)
        {
            tableColumnWidthCollection.GetCache()[columnIndex] = (int)table.Columns[columnIndex].Width / 10;
        }

        int rowIndex = 0;
        // Iterate through each row within the table and get the text. 
        foreach (IRow row in table.Rows)
        {
            AreaCollection rowInfo = new AreaCollection(rowIndex);
            int cellIndex = 0;
            for (int columnIndex = 0; columnIndex < table.Columns.Count; columnIndex++)
            {
                // Get the current cell
                ICell cell = row[columnIndex];
                System.Text.StringBuilder cellText = new System.Text.StringBuilder();
                // Extract the text. 
                ExtractFromTextFrame(cellText, cell.TextFrame, new ParserSettings2(tableColumnWidthCollection.GetCache()[columnIndex], default(int?), null, false));
                rowInfo.Add(new RenderSettings(rowIndex, cellIndex++, cellText.ToString().TrimEnd(), DefaultStyles.ayc));
            }
            ParserSettings2 listItemInfo = new ParserSettings2(rowHeight);
            sb.Append(tableColumnWidthCollection.ProcessTarget(rowInfo, listItemInfo));
            rowIndex++;
        }

        sb.Append(tableColumnWidthCollection.GetDisplayName());
    }
#endif
}
