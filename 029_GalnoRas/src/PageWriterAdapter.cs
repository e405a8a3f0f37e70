/*
 * Writes a page by saving the handler's session to the output with render options that the handler
 * builds.
 */
using System.IO;

internal sealed class PageWriterAdapter : HtmlViewerBase
{
	private readonly MboxViewHandler handler;

	private MboxViewHandler Handler()
	{
		return handler;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		RenderOptions2 options = Handler().BuildQuery();
		Handler().Session().Save(output, options);
	}
}
