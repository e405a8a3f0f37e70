/// <summary>
/// Writes one spreadsheet page as HTML: the sheet for the page number comes from the renderer and
/// is saved to the output stream with Aspose.Cells HTML options built for that page.
/// </summary>
internal sealed class HtmlSpreadsheetWriter : HtmlViewerBase
{
    private readonly SpreadsheetRenderer renderer;

    private SpreadsheetRenderer GetRenderer()
    {
        return renderer;
    }

    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        Aspose.Cells.SaveOptions options = (Aspose.Cells.SaveOptions) this.CreateSaveOptions(pageNumber);
        GetRenderer().GetSheet(pageNumber).ctj(output, options);
    }

    private Aspose.Cells.HtmlSaveOptions CreateSaveOptions(int pageNumber)
    {
        // Exports only the print area of the active sheet, with images inlined as base64. Fonts
        // are omitted when ExcludeFonts is set and embedded as WOFF otherwise. The CSS prefix and
        // the table id both depend on the page number, so each page gets its own.
        return new Aspose.Cells.HtmlSaveOptions()
        {
            ExportPrintAreaOnly = true,
            ExportActiveWorksheetOnly = true,
            ExportImagesAsBase64 = true,
            ExportDataOptions = (Aspose.Cells.HtmlExportDataOptions) byte.MaxValue,
            DefaultFontName = HtmlOptions.DefaultFontName,
            EmbeddedFontType = HtmlOptions.ExcludeFonts ? Aspose.Cells.Rendering.HtmlEmbeddedFontType.None : Aspose.Cells.Rendering.HtmlEmbeddedFontType.Woff,
            IsExportComments = HtmlOptions.RenderComments,
            ExportRowColumnHeadings = HtmlOptions.SpreadsheetOptions.RenderHeadings,
            ExportExtraHeadings = true,
            ExportGridLines = HtmlOptions.SpreadsheetOptions.RenderGridLines,
            HtmlCrossStringType = SpreadsheetRenderer.ToHtmlCrossType(HtmlOptions.SpreadsheetOptions.TextOverflowMode),
            CellCssPrefix = this.GetString(pageNumber),
            TableCssId = StringTable.Lookup(678683809) + pageNumber.ToString()
        };
    }
}
