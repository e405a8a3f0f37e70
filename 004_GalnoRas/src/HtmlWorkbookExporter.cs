/*
 * Renders one page of a workbook to HTML: WritePage builds save options for that page index and
 * passes them, with the output stream, to ccyp on the page that the print-range utility returns.
 * The options limit output to the print area of the active worksheet, embed images as Base64, and
 * take font, comment, heading and grid-line choices from the inherited apba settings.
 */
using System.IO;

internal sealed class HtmlWorkbookExporter : HtmlViewerBase
{
	private readonly PrintRangeUtility printRangeUtility;

	private PrintRangeUtility GetPrintRangeUtility()
	{
		return printRangeUtility;
	}

	protected internal override void WritePage(int pageIndex, Stream output)
	{
		Aspose.Cells.SaveOptions saveOptions = CreateSaveOptions(pageIndex);
		GetPrintRangeUtility().GetPage(pageIndex).ccyp(output, saveOptions);
	}

	private Aspose.Cells.HtmlSaveOptions CreateSaveOptions(int pageIndex)
	{
		Aspose.Cells.HtmlSaveOptions htmlSaveOptions = new Aspose.Cells.HtmlSaveOptions();
		htmlSaveOptions.ExportPrintAreaOnly = true;
		htmlSaveOptions.ExportActiveWorksheetOnly = true;
		htmlSaveOptions.ExportImagesAsBase64 = true;
		htmlSaveOptions.ExportDataOptions = Aspose.Cells.HtmlExportDataOptions.All;
		htmlSaveOptions.DefaultFontName = this.apba.DefaultFontName;
		htmlSaveOptions.IsExportComments = this.apba.RenderComments;
		htmlSaveOptions.ExportHeadings = this.apba.SpreadsheetOptions.RenderHeadings;
		htmlSaveOptions.ExportExtraHeadings = true;
		htmlSaveOptions.ExportGridLines = this.apba.SpreadsheetOptions.RenderGridLines;
		htmlSaveOptions.HtmlCrossStringType = PrintRangeUtility.ToHtmlCrossType(this.apba.SpreadsheetOptions.TextOverflowMode);
		// The CSS prefix and the table id both depend on the page index, so styles of different
		// pages do not collide.
		htmlSaveOptions.CellCssPrefix = GetResourceString(pageIndex);
		// Example: page index 2 gets the table id "gdt-id-2".
		htmlSaveOptions.TableCssId = "gdt-id-" + pageIndex;
		return htmlSaveOptions;
	}
}
