/*
 * Renders chosen spreadsheet pages to PDF through the renderer. An empty page list writes a blank
 * PDF. Otherwise the configured margins are written into every worksheet's page setup, save
 * options are built from pdfOptions, and the renderer saves the listed pages with them.
 */
using Aspose.Cells;
using Aspose.Cells.Rendering;
using System.IO;

internal sealed class SpreadsheetPdfWriter : PdfViewRenderer
{
    private readonly SpreadsheetRenderer _renderer;

    private SpreadsheetRenderer Renderer
    {
        get { return _renderer; }
    }

    protected internal override void RenderPages(int[] pages, Stream output)
    {
        if (pages.Length == 0)
        {
            PdfViewHandler.SaveBlankPdf(output);
            return;
        }

        ApplyMargins();
        PdfSaveOptions options = CreateSaveOptions();
        Renderer.SavePdf(output, pages, options);
    }

    private void ApplyMargins()
    {
        foreach (Worksheet sheet in Renderer.Payload().Worksheets)
        {
            // A negative margin leaves the sheet's own margin in place, while 0 and larger values
            // overwrite it.
            if (pdfOptions.SpreadsheetOptions.LeftMargin >= 0d)
            {
                sheet.PageSetup.LeftMargin = pdfOptions.SpreadsheetOptions.LeftMargin;
            }
            if (pdfOptions.SpreadsheetOptions.RightMargin >= 0d)
            {
                sheet.PageSetup.RightMargin = pdfOptions.SpreadsheetOptions.RightMargin;
            }
            if (pdfOptions.SpreadsheetOptions.TopMargin >= 0d)
            {
                sheet.PageSetup.TopMargin = pdfOptions.SpreadsheetOptions.TopMargin;
            }
            if (pdfOptions.SpreadsheetOptions.BottomMargin >= 0d)
            {
                sheet.PageSetup.BottomMargin = pdfOptions.SpreadsheetOptions.BottomMargin;
            }
        }
    }

    private PdfSaveOptions CreateSaveOptions()
    {
        PdfSaveOptions options = new PdfSaveOptions();
        // Each worksheet is rendered onto a single PDF page.
        options.OnePagePerSheet = true;
        options.TextCrossType = SpreadsheetRenderer.ToTextCrossType(pdfOptions.SpreadsheetOptions.TextOverflowMode);
        // Without optimization options, standard optimization is used.
        bool optimize = pdfOptions.PdfOptimizationOptions != null && pdfOptions.PdfOptimizationOptions.OptimizeSpreadsheets;
        options.OptimizationType = optimize ? PdfOptimizationType.MinimumSize : PdfOptimizationType.Standard;
        if (!string.IsNullOrEmpty(pdfOptions.DefaultFontName))
        {
            options.DefaultFont = pdfOptions.DefaultFontName;
            // When a default font name is given, it is used and the workbook's own default font is
            // not checked.
            options.CheckWorkbookDefaultFont = false;
        }
        return options;
    }
}
