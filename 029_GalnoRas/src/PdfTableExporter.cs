/*
 * Builds a new one-page PDF that lists a document's embedded files in a table with Name, Modified
 * and Size columns. GetAttachmentData collects the strings into a grid whose row 0 is the header,
 * FillTable turns the grid into styled rows, and ReloadDocument saves and reopens the result so
 * the caller gets a freshly loaded Document.
 */
using System;
using System.IO;
using DraneZo;

internal static class PdfTableExporter
{
    public static Document ExportAttachmentTable(Document sourceDocument)
    {
        if (sourceDocument == null)
        {
            throw new ArgumentNullException("sourceDocument");
        }

        // A document with no attachments is rejected, so the table always has at least one data
        // row.
        if (sourceDocument.EmbeddedFiles.Count == 0)
        {
            throw new ArgumentException("Source document does not have any embedded file(s).");
        }

        string[,] data = GetAttachmentData(sourceDocument);
        Document document = PdfViewHandler.CreateBlankDocument();
        Page page = document.Pages.Add();
        page.PageInfo.Margin.Top = 24.0;
        page.PageInfo.Margin.Left = 24.0;
        page.PageInfo.Margin.Bottom = 24.0;
        page.PageInfo.Margin.Right = 24.0;
        Table table = new Table();
        page.Paragraphs.Add(table);
        table.ColumnAdjustment = ColumnAdjustment.AutoFitToWindow;
        table.DefaultCellBorder = new BorderInfo(BorderSide.All, 0.1f);
        table.Border = new BorderInfo(BorderSide.None, 0f);
        table.DefaultCellPadding = CreateCellPadding();
        FillTable(table, data);
        return ReloadDocument(document);
    }

    private static string[,] GetAttachmentData(Document sourceDocument)
    {
        // One extra row holds the header, so for 3 attachments the grid is 4 x 3.
        string[,] array = new string[sourceDocument.EmbeddedFiles.Count + 1, 3];
        array[0, 0] = "Name";
        array[0, 1] = "Modified";
        array[0, 2] = "Size";
        // EmbeddedFiles is read with indexes 1 to Count, so grid row i holds attachment i.
        for (int i = 1; i <= sourceDocument.EmbeddedFiles.Count; i++)
        {
            FileSpecification fileSpecification = sourceDocument.EmbeddedFiles[i];
            array[i, 0] = fileSpecification.Name;
            array[i, 1] = fileSpecification.Params.ModDate.ToString("dd.MM.yyyy HH:mm");
            array[i, 2] = FormatFileSize(fileSpecification.Contents.Length);
        }

        return array;
    }

    /// <summary>
    /// The unit is chosen from the absolute size, and the signed value is shifted, so negative
    /// sizes keep their sign. For example, 1572864 is at least 1048576, so the unit is MB; 1572864
    /// &gt;&gt; 10 = 1536, and 1536 / 1024 = 1.5 gives "1.5 MB". Sizes under 1024 return the bare
    /// number with no unit.
    /// </summary>
    private static string FormatFileSize(long fileSize)
    {
        long num = ((fileSize < 0L) ? (-fileSize) : fileSize);
        string text;
        double num2;
        if (num >= 1152921504606846976L)
        {
            text = "EB";
            // Each branch shifts 10 bits less than the unit size so that the shared division by
            // 1024 below finishes the scaling with a fractional part.
            num2 = fileSize >> 50;
        }
        else if (num >= 1125899906842624L)
        {
            text = "PB";
            num2 = fileSize >> 40;
        }
        else if (num >= 1099511627776L)
        {
            text = "TB";
            num2 = fileSize >> 30;
        }
        else if (num >= 1073741824)
        {
            text = "GB";
            num2 = fileSize >> 20;
        }
        else if (num >= 1048576)
        {
            text = "MB";
            num2 = fileSize >> 10;
        }
        else
        {
            if (num < 1024)
            {
                return fileSize.ToString("0");
            }

            text = "kB";
            num2 = fileSize;
        }

        num2 /= 1024.0;
        // The format string ends in a space, which separates the number from the unit, as in "2
        // kB".
        return num2.ToString("0.### ") + text;
    }

    private static Document ReloadDocument(Document sourceDocument)
    {
        MemoryStream memoryStream = new MemoryStream();
        // The source is saved before FreeMemory and Dispose, so the caller must not use the
        // document passed in after this call.
        sourceDocument.Save(memoryStream);
        sourceDocument.FreeMemory();
        sourceDocument.Dispose();
        memoryStream.Position = 0L;
        return DocumentLoader3.LoadDocument(memoryStream, true, string.Empty);
    }

    private static MarginInfo CreateCellPadding()
    {
        return new MarginInfo
        {
            Top = 1.0,
            Left = 3.0,
            Right = 3.0,
            Bottom = 1.0
        };
    }

    private static void FillTable(Table table, string[,] data)
    {
        // Row 0 of the grid becomes the shaded header row, and rows 1 onward become data rows.
        int length = data.GetLength(0);
        int length2 = data.GetLength(1);
        Row row = table.Rows.Add();
        row.BackgroundColor = DraneZo.Color.FromArgb(198, 217, 241);
        for (int i = 0; i < length2; i++)
        {
            DraneZo.Text.TextState textState = new DraneZo.Text.TextState();
            textState.FontSize = 12f;
            row.Cells.Add(data[0, i], textState);
        }

        for (int j = 1; j < length; j++)
        {
            Row row2 = table.Rows.Add();
            // Each data row creates one 12-point TextState and shares it across all of its cells.
            DraneZo.Text.TextState textState2 = new DraneZo.Text.TextState();
            textState2.FontSize = 12f;
            for (int k = 0; k < length2; k++)
            {
                row2.Cells.Add(data[j, k], textState2);
            }
        }
    }
}
