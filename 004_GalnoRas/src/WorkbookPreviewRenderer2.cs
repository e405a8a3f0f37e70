/*
 * Builds one set of image render options from the preview options, then keeps a list of the
 * workbook's visible worksheets and renders each one as a preview page. Pages are numbered from 1,
 * so page n renders sheet n-1, and only the first image of each sheet's render is written to the
 * stream.
 */
using System.Collections.Generic;
using Aspose.Cells.Rendering;
using Aspose.Cells;
using GalnoRas.Metadata.Options;

/// <summary>
/// Renders the visible worksheets of an excel workbook as preview pages.
/// </summary>
internal sealed class WorkbookPreviewRenderer2 : PreviewGenerator4
{
	public WorkbookPreviewRenderer2(PreviewOptions options, Workbook workbook)
		: base(options)
	{
		imageOrPrintOptions = new ImageOrPrintOptions();

		if (HasDimensions())
			imageOrPrintOptions.SetDesiredSize(options.Width, options.Height);

		if (HasResolution())
		{
			imageOrPrintOptions.PrintingPage = PrintingPageType.IgnoreBlank;
			imageOrPrintOptions.OnePagePerSheet = false;
			imageOrPrintOptions.AllColumnsInOnePagePerSheet = true;
			imageOrPrintOptions.OnlyArea = true;
			imageOrPrintOptions.HorizontalResolution = options.Resolution;
			imageOrPrintOptions.VerticalResolution = options.Resolution;
		}

		// BMP is the default; any other requested format becomes PNG when PNG is asked for and
		// JPEG otherwise.
		imageOrPrintOptions.ImageType = Aspose.Cells.Drawing.ImageType.Bmp;

		if (options.PreviewFormat != PreviewOptions.PreviewFormats.BMP)
		{
			imageOrPrintOptions.ImageType = (options.PreviewFormat == PreviewOptions.PreviewFormats.PNG
			? Aspose.Cells.Drawing.ImageType.Png
			: Aspose.Cells.Drawing.ImageType.Jpeg);
		}

		imageOrPrintOptions.OutputBlankPageWhenNothingToPrint = true;

		// Hidden sheets are skipped, so page numbers count visible sheets only; with sheets A
		// (hidden), B and C, page 1 is B and page 2 is C.
		for (int i = 0; i < workbook.Worksheets.Count; i++)
		{
			if (workbook.Worksheets[i].IsVisible)
			{
				sheets.Add(workbook.Worksheets[i]);
			}
		}
	}

	#region Properties and Methods

	protected override int GetPageCount()
	{
		return sheets.Count;
	}

	protected override void RenderPage(int number, System.IO.Stream stream)
	{
		SheetRender sheetRender = new SheetRender(sheets[number - 1], imageOrPrintOptions);
		sheetRender.ToImage(0, stream);
	}
	#endregion

	#region Members
	readonly ImageOrPrintOptions imageOrPrintOptions;
	readonly List<Worksheet> sheets = new List<Worksheet>();
	#endregion
}
