/*
 * Builds a new PDF listing a source document's embedded files in one bordered table with name,
 * modified and size columns. BuildReport checks the input and gathers every value as text into a
 * grid whose row 0 is the header. It then lays out one page with margins of 24, fills the table
 * from the grid, and saves and reopens the result.
 */
using System;
using DraneZo;

internal static class EmbeddedFilesReport
{
    public static Document BuildReport(Document srcDocument)
    {
        if (srcDocument == null)
        {
            throw new ArgumentNullException("srcDocument");
        }
        // A document without embedded files is rejected instead of yielding a table that holds
        // only its header row.
        if (srcDocument.EmbeddedFiles.Count == 0)
        {
            throw new ArgumentException("Only for documents with embedded files.");
        }
        var data = GetEmbeddedFilesData(srcDocument);
        Document report = PdfViewHandler.CreateBlankDocument();
        Page page = report.Pages.Add();
        page.PageInfo.Margin.Top = 24;
        page.PageInfo.Margin.Left = 24;
        page.PageInfo.Margin.Bottom = 24;
        page.PageInfo.Margin.Right = 24;
        Table table = new Table();
        page.Paragraphs.Add(table);
        table.ColumnAdjustment = ColumnAdjustment.AutoFitToWindow;
        table.DefaultCellBorder = new BorderInfo(BorderSide.All, 0.1f);
        table.Border = new BorderInfo(BorderSide.None, 0);
        table.DefaultCellPadding = GetCellPadding();
        FillTable(table, data);
        return Reload(report);
    }

    private static string[,] GetEmbeddedFilesData(Document document)
    {
        // One extra row holds the header labels, so three embedded files give a 4 by 3 grid.
        var data = new string[document.EmbeddedFiles.Count + 1, 3];
        data[0, 0] = "Name";
        data[0, 1] = "Modified";
        data[0, 2] = "Size";
        // The index runs from 1 through Count, so file number index fills grid row index directly,
        // below the header in row 0.
        for (int index = 1; index <= document.EmbeddedFiles.Count; index++)
        {
            FileSpecification file = document.EmbeddedFiles[index];
            data[index, 0] = file.Name;
            data[index, 1] = file.Params.ModDate.ToString("G");
            data[index, 2] = FormatSize(file.Contents.Length);
        }
        return data;
    }

    private static string FormatSize(long size)
    {
        string suffix;
        long absolute = size < 0 ? -size : size;
        double readable;
        // Thresholds are compared on the size's magnitude. Each branch shifts by ten bits fewer
        // than its unit needs, and the shared division by 1024 below supplies the rest while
        // keeping up to two decimals. For example, 3145728 reaches the MB branch, shifts to 3072
        // and prints "3 MB", and 1536 gives 1.5 and prints "1.5 KB".
        if (absolute >= 1152921504606846976L)
        {
            suffix = "EB";
            readable = (size >> 50);
        }
        else if (absolute >= 1125899906842624L)
        {
            suffix = "PB";
            readable = (size >> 40);
        }
        else if (absolute >= 1099511627776L)
        {
            suffix = "TB";
            readable = (size >> 30);
        }
        else if (absolute >= 1073741824L)
        {
            suffix = "GB";
            readable = (size >> 20);
        }
        else if (absolute >= 1048576L)
        {
            suffix = "MB";
            readable = (size >> 10);
        }
        else if (absolute >= 1024L)
        {
            suffix = "KB";
            readable = size;
        }
        else
        {
            // Sizes under 1024 in magnitude print as whole bytes, so 500 becomes "500 B".
            return size.ToString("0 B");
        }
        readable /= 1024d;
        return readable.ToString("0.## ") + suffix;
    }

    private static Document Reload(Document document)
    {
        var stream = new System.IO.MemoryStream();
        // The input document is freed and disposed once it is saved, so callers must not touch it
        // again. The returned document is a new instance read back from the rewound memory stream.
        document.Save(stream);
        document.FreeMemory();
        document.Dispose();
        stream.Position = 0;
        return PdfDocumentLoader2.OpenDocument(stream, true, string.Empty);
    }

    private static MarginInfo GetCellPadding()
    {
        return new MarginInfo { Top = 1, Left = 3, Right = 3, Bottom = 1 };
    }

    private static void FillTable(Table table, string[,] data)
    {
        var rowCount = data.GetLength(0);
        var columnCount = data.GetLength(1);
        var header = table.Rows.Add();
        header.BackgroundColor = DraneZo.Color.FromArgb(198, 217, 241);
        for (int column = 0; column < columnCount; column++)
        {
            var headerState = new DraneZo.Text.TextState { FontSize = 12 };
            header.Cells.Add(data[0, column], headerState);
        }
        for (int rowIndex = 1; rowIndex < rowCount; rowIndex++)
        {
            Row row = table.Rows.Add();
            var rowState = new DraneZo.Text.TextState { FontSize = 12 };
            for (int column = 0; column < columnCount; column++)
            {
                row.Cells.Add(data[rowIndex, column], rowState);
            }
        }
    }
}
