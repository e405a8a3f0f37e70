/*
 * Base class for page preview generation. Subclasses report the page count and write a single page
 * to a stream. GeneratePreview renders either the page numbers requested in PreviewOptions or
 * every page. Each render first notifies the optional callback, then gets a stream from the
 * options, then writes the page. The stream is then either handed back to the caller or disposed.
 */
using System.IO;
using GalnoRas.Parser.Options;

internal abstract class PagePreviewer
{
	private GalnoRas.Parser.Options.PreviewOptions previewOptions;

	protected abstract int ReadPageCount();

	protected abstract void WritePage(int pageNumber, global::System.IO.Stream pageStream);

	protected PagePreviewer(global::GalnoRas.Parser.Options.PreviewOptions options)
	{
		SetOptions(options);
	}

	public int PageCount()
	{
		return ReadPageCount();
	}

	protected global::GalnoRas.Parser.Options.PreviewOptions Options()
	{
		global::GalnoRas.Parser.Options.PreviewOptions result = previewOptions;
		return result;
	}

	protected void SetOptions(global::GalnoRas.Parser.Options.PreviewOptions value)
	{
		previewOptions = value;
	}

	public virtual void GeneratePreview()
	{
		int num = PageCount();
		if (Options().PageNumbers != null)
		{
			int[] pageNumbers = Options().PageNumbers;
			foreach (int num2 in pageNumbers)
			{
				// Requested pages beyond the count are skipped silently, so with 3 pages and
				// PageNumbers {2, 5} only page 2 is rendered. Numbers of zero or below are not
				// filtered here.
				if (num2 <= num)
				{
					RenderPage(num2);
				}
			}
			return;
		}
		// Page numbers are 1-based, so every page from 1 to the count inclusive is rendered.
		for (int i = 1; i <= num; i++)
		{
			RenderPage(i);
		}
	}

	private void RenderPage(int pageIndex)
	{
		Stream stream = null;
		try
		{
			if (Options().PreviewPageRender != null)
			{
				PageRenderInfo obj = new PageRenderInfo(pageIndex, 1, 1);
				Options().PreviewPageRender(obj);
			}
			Stream stream2 = Options().CreatePageStream(pageIndex);
			stream = stream2;
			WritePage(pageIndex, stream);
		}
		finally
		{
			// When ReleasePageStream is set, the caller owns the stream and gets it back after
			// writing, also when writing fails. Otherwise it is disposed here.
			if (Options().ReleasePageStream != null && stream != null)
			{
				Options().ReleasePageStream(pageIndex, stream);
			}
			else if (stream != null)
			{
				stream.Dispose();
			}
		}
	}
}
