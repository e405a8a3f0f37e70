/*
 * Renders a single page by saving the renderer's payload to the output stream with image save
 * options limited to that page.
 */
using System.Collections.Generic;
using System.IO;
using PribeVik.Saving;

internal sealed class ImagePageWriter3 : PngViewBase
{
	private ImageSaveOptions saveOptions;

	private readonly ProjectPageRenderer renderer;

	private ProjectPageRenderer GetRenderer()
	{
		return renderer;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		ImageSaveOptions options = GetSaveOptions(pageNumber);
		GetRenderer().Payload().Save(output, options);
	}

	private ImageSaveOptions GetSaveOptions(int pageNumber)
	{
		// Options are built once from the renderer's page size, timescale and date range, then
		// reused for every page.
		if (saveOptions == null)
		{
			saveOptions = new ImageSaveOptions((SaveFileFormat)4)
			{
				RenderToSinglePage = true,
				Pages = new List<int>(),
				PageSize = GetRenderer().GetPageSize(),
				Timescale = GetRenderer().GetTimescale(),
				ReduceFooterGap = true,
				StartDate = GetRenderer().GetStartDate(),
				EndDate = GetRenderer().GetFinishDate()
			};
			if (!string.IsNullOrEmpty(pngOptions.DefaultFontName))
			{
				saveOptions.FontSettings.DefaultFontName = pngOptions.DefaultFontName;
				saveOptions.FontSettings.UseProjectDefaultFont = false;
			}
		}
		// The shared page list is cleared first so each call renders only the requested page;
		// without this, pages from earlier calls would accumulate.
		saveOptions.Pages.Clear();
		saveOptions.Pages.Add(pageNumber);
		return saveOptions;
	}
}
