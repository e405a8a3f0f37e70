/*
 * Renders one page of a document as JPEG into a stream; the query from the view handler is built
 * once, reused, and pointed at the requested page before each render.
 */
using System.IO;
using GalnoRas.Viewer.Drawing;

internal sealed class JpegPageWriter5 : JpgViewBase
{
	private IndexRange pageQuery;

	private readonly MailViewHandler viewHandler;

	private MailViewHandler GetViewHandler()
	{
		return viewHandler;
	}

	protected internal override void WritePage(int pageNumber, Stream output)
	{
		IndexRange pageImage = GetPageQuery(pageNumber);
		GetViewHandler().GetProcessor().RenderPage(output, pageImage);
	}

	private IndexRange GetPageQuery(int pageNumber)
	{
		if (pageQuery == null)
		{
			pageQuery = GetViewHandler().CreateQuery();
			pageQuery.ImageFormat(Image2DFormat.Jpeg);
			pageQuery.Kind(RenderSettings3.Quality);
		}
		// pageNumber is taken as one-based, so page 3 becomes start index 2.
		pageQuery.Start(pageNumber - 1);
		return pageQuery;
	}
}
