/*
 * Renders spreadsheet worksheets as preview images through Aspose.Cells. The constructor fixes the
 * image options once: the desired size when valid, the image type from the preview format, and
 * resolution and one-page-per-sheet from spreadsheet-specific options. Each page is one worksheet.
 * Margins are cleared only for the duration of a render.
 */
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Spreadsheet;
using System;
using System.IO;

internal sealed class SpreadsheetPreviewRenderer : PreviewRenderer2
{
    private readonly ImageOrPrintOptions imageOrPrintOptions;
    private readonly Aspose.Cells.Workbook cellsWorkbook;

    public SpreadsheetPreviewRenderer(PreviewOptions previewOptions, Aspose.Cells.Workbook cellsWorkbook)
        : base(previewOptions)
    {
        this.cellsWorkbook = cellsWorkbook;

        imageOrPrintOptions = new ImageOrPrintOptions();
        if (this.HasValidSize())
        {
            imageOrPrintOptions.SetDesiredSize(this.GetOptions().Width, this.GetOptions().Height);
        }

        // Only BMP, PNG and JPEG are mapped, and any other format throws before rendering starts.
        switch (this.GetOptions().PreviewFormat)
        {
            case PreviewOptions.PreviewFormats.BMP:
                imageOrPrintOptions.ImageType = ImageType.Bmp;
                break;
            case PreviewOptions.PreviewFormats.PNG:
                imageOrPrintOptions.ImageType = ImageType.Png;
                break;
            case PreviewOptions.PreviewFormats.JPEG:
                imageOrPrintOptions.ImageType = ImageType.Jpeg;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        if (previewOptions is SpreadsheetPreviewOptions opt)
        {
            this.imageOrPrintOptions.HorizontalResolution = opt.Resolution;
            this.imageOrPrintOptions.VerticalResolution = opt.Resolution;
            // OnlyDataArea turns on one page per sheet, which also makes RenderPage clear the
            // margins.
            this.imageOrPrintOptions.OnePagePerSheet = opt.OnlyDataArea;
        }
    }

    protected override int GetPageCount()
    {
        return this.cellsWorkbook.Worksheets.Count;
    }

    protected override void RenderPage(int pageNumber, Stream destStream)
    {
        // Page numbers are 1-based, so page 1 renders worksheet index 0 and the page count equals
        // the worksheet count.
        var sheet = this.cellsWorkbook.Worksheets[pageNumber - 1];

        // The original margins are saved so the workbook's page setup can be restored after
        // rendering.
        var leftMargin = sheet.PageSetup.LeftMargin;
        var topMargin = sheet.PageSetup.TopMargin;
        var rightMargin = sheet.PageSetup.RightMargin;
        var bottomMargin = sheet.PageSetup.BottomMargin;

        if (imageOrPrintOptions.OnePagePerSheet)
        {
            sheet.PageSetup.LeftMargin = 0;
            sheet.PageSetup.TopMargin = 0;
            sheet.PageSetup.RightMargin = 0;
            sheet.PageSetup.BottomMargin = 0;
        }

        try
        {
            var renderer = new SheetRender(sheet, imageOrPrintOptions);
            // Only image page 0 of the sheet is written to the stream.
            renderer.ToImage(0, destStream);
        }
        finally
        {
            // Restores the margins even when rendering throws, so the workbook is left as it was.
            sheet.PageSetup.LeftMargin = leftMargin;
            sheet.PageSetup.TopMargin = topMargin;
            sheet.PageSetup.RightMargin = rightMargin;
            sheet.PageSetup.BottomMargin = bottomMargin;
        }
    }
}
