/*
 * Renders spreadsheet worksheets to thumbnail images. The workbook is loaded from the stream, each
 * requested sheet is drawn into its own memory stream, and the results are registered before being
 * returned.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer;
using System;

internal sealed class SheetImageRenderer : IEntryReader
{
    public List<ImageResult> GenerateThumbnails(Stream stream, RenderOptions3 options)
    {
		WorkbookLoadRequest loadOptions = new WorkbookLoadRequest(options.GetPayload(), options.GetName());
		ImageOrPrintOptions printOptions = new ImageOrPrintOptions
		{
			PrintingPage = PrintingPageType.IgnoreBlank,
			OnePagePerSheet = false,
			AllColumnsInOnePagePerSheet = true,
			OnlyArea = true,
			HorizontalResolution = options.Limit(),
			VerticalResolution = options.Limit(),
			ImageType = SaveFormatMapper.ToCellsImageType(options.Format())
		};

		// A desired size, for example 200 by 150, is set only when both dimensions are positive;
		// otherwise no size is requested.
		if (options.Position() > 0)
		{
			if (options.Offset() > 0)
			{
				printOptions.SetDesiredSize(options.Position(), options.Offset());
			}
		}

		using (WorkbookDocument doc = new WorkbookDocument(stream, loadOptions, true))
		{
			var pages = options.GetShardIdsOrDefault(doc.resource.Worksheets.Count);
			var results = new List<ImageResult>();
			foreach (var currentpage in pages)
			{
				var memoryStream = new MemoryStream();
				// Sheet numbers are 1-based, hence the minus one, and only the first page of each
				// sheet's render is kept.
				new SheetRender(doc.resource.Worksheets[currentpage - 1], printOptions).ToImage(0, memoryStream);
				var pageInfo = new ImageResult(currentpage, memoryStream);
				results.Add(pageInfo);
			}
			ThumbnailRegistry.Register(results);
			return results;
		}
	}
}
