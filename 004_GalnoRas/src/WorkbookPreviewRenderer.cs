/*
 * Renders one preview image per worksheet of a workbook into streams supplied by the preview
 * options. RenderPreviewPages picks the output format and asks the options for a stream for each
 * included sheet. It sizes the sheet with FitToPageSize and renders the sheet's first page through
 * RenderPageToImage. It then writes either that image or an image from ImageLoader4 at 793 by
 * 1122, and hands the stream back through ReleasePageStream.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using GalnoRas.Signature.Options;

internal sealed class WorkbookPreviewRenderer : TypeCache<WorkbookPreviewRenderer>, IVisitor
{
	public void RenderPreviewPages(PreviewProcessor processor)
	{
		Workbook workbook = processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as Workbook;
		PreviewOptions previewOptions = processor.GetPreviewOptions();
		// Documents that are not workbooks, and calls without preview options, produce no pages.
		if ((object)workbook == null || previewOptions == null)
		{
			return;
		}
		int sheetCount = workbook.Worksheets.Count;
		ImageFormatInfo format = ImageFormatInfo.GetJpeg();
		// JPEG is the default, and only PNG and BMP replace it.
		switch (previewOptions.PreviewFormat)
		{
		case PreviewOptions.PreviewFormats.PNG:
			format = ImageFormatInfo.GetPng();
			break;
		case PreviewOptions.PreviewFormats.BMP:
			format = ImageFormatInfo.GetBmp();
			break;
		}
		for (int pageIndex = 0; pageIndex < sheetCount; pageIndex++)
		{
			if (!previewOptions.IsPageIncluded(pageIndex))
			{
				continue;
			}
			PreviewPageData key = new PreviewPageData(processor, pageIndex);
			global::System.IO.Stream stream = previewOptions.CreatePageStream(key);
			// With a null stream the sheet is skipped, with no rendering and no release call.
			if (stream == null)
			{
				continue;
			}
			Worksheet worksheet = workbook.Worksheets[pageIndex];
			// OnePagePerSheet puts each sheet on page 0, the only page rendered below.
			ImageOrPrintOptions imageOrPrintOptions = new ImageOrPrintOptions
			{
				ImageType = ImageType.Jpeg,
				OnePagePerSheet = true,
				HorizontalResolution = previewOptions.Resolution,
				VerticalResolution = previewOptions.Resolution
			};
			SheetRender sheetRender = new SheetRender(worksheet, imageOrPrintOptions);
			if (sheetRender.PageCount > 0)
			{
				FitToPageSize(sheetRender, imageOrPrintOptions);
			}
			using (IStreamBuffer bitmap = RenderPageToImage(sheetRender, 0))
			{
				if (bitmap != null)
				{
					bitmap.Write(stream, format);
				}
				else
				{
					int width = 793;
					int height = 1122;
					SelneNo.Image image = null;
					switch (previewOptions.PreviewFormat)
					{
					case PreviewOptions.PreviewFormats.PNG:
						image = ImageLoader4.LoadImage(width, height);
						break;
					case PreviewOptions.PreviewFormats.BMP:
						image = ImageLoader4.awjy(width, height);
						break;
					default:
						image = ImageLoader4.awjz(width, height);
						break;
					}
					image.Save(stream);
					image.Dispose();
				}
			}
			previewOptions.ReleasePageStream(key, stream);
		}
	}

	private static void FitToPageSize(SheetRender sheetRender, ImageOrPrintOptions options)
	{
		System.Drawing.Size size = default(System.Drawing.Size);
		float[] pageSizeInch = sheetRender.GetPageSizeInch(0);
		size.Width = (int)(pageSizeInch[0] * options.HorizontalResolution);
		// Both dimensions use HorizontalResolution, which equals the vertical one here because
		// both are set from Resolution. An 8.5 by 11 inch page at 96 gives 816 by 1056.
		size.Height = (int)(pageSizeInch[1] * options.HorizontalResolution);
		options.SetDesiredSize(size.Width, size.Height, false);
	}

	internal static IStreamBuffer RenderPageToImage(SheetRender render, int pageNum)
	{
		IStreamBuffer buffer = null;
		global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream
		{
			Position = 0L
		};
		render.ToImage(pageNum, memoryStream);
		StreamHelper.RewindIfSeekable(memoryStream);
		// An empty render yields null, which sends the caller to the ImageLoader4 path. A
		// non-empty buffer is disposed by the caller's using block.
		if (memoryStream.Length > 0)
		{
			buffer = EngineFactory.CreateEngine(memoryStream);
		}
		return buffer;
	}
}
