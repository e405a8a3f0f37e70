/*
 * Writes one spreadsheet page as an image, either by letting the sheet render itself at the
 * configured resolutions or by rendering it through Aspose.Cells PNG image options.
 */
using System.IO;
using Aspose.Cells.Rendering;

/// <summary>
/// Renders a spreadsheet page as an image.
/// </summary>
internal sealed class PageImageRenderer2 : PngViewBase
{
    private ImageOrPrintOptions _options;
    private readonly SpreadsheetRenderer _printableBook;

    private SpreadsheetRenderer PrintableBook()
    {
        return _printableBook;
    }

    protected internal override void WritePageStream(int page, Stream stream)
    {
        if (pngOptions.SpreadsheetOptions.OnePagePerSheet())
        {
            PrintableBook().GetSheet(page).RenderImage(stream, pngOptions.SpreadsheetOptions.HrResolution(), pngOptions.SpreadsheetOptions.VrResolution());
        }
        else
        {
            var printableSheet = PrintableBook().GetSheet(page);
            var options = ImageOptions();
            printableSheet.RenderToStream(stream, options);
        }
    }

    private ImageOrPrintOptions ImageOptions()
    {
        // The options are built on the first call and reused for later pages, so later changes to
        // pngOptions do not reach them.
        if (this._options == null)
        {
            this._options = new ImageOrPrintOptions();
            _options.ImageType = Aspose.Cells.Drawing.ImageType.Png;
            _options.HorizontalResolution = pngOptions.SpreadsheetOptions.HrResolution();
            _options.VerticalResolution = pngOptions.SpreadsheetOptions.VrResolution();
            _options.OnePagePerSheet = true;
            _options.TextCrossType = SpreadsheetRenderer.ToTextCrossType(pngOptions.SpreadsheetOptions.TextOverflowMode);
            // A configured default font is applied and the workbook's own default-font check is
            // switched off.
            if (!string.IsNullOrEmpty(pngOptions.DefaultFontName))
            {
                _options.DefaultFont = pngOptions.DefaultFontName;
                _options.CheckWorkbookDefaultFont = false;
            }
        }
        return this._options;
    }
}
