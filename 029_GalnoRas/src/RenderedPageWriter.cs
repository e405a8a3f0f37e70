/*
 * Writes a page by rendering the handler's mail session into the output with options built by
 * CreateMailQuery; the page number is not used.
 */
using System.IO;

internal sealed class RenderedPageWriter : HtmlViewerBase
{
	private readonly MailViewHandler handler;

	private MailViewHandler GetHandler()
	{
		return this.handler;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		RenderOptions2 options = this.GetHandler().CreateMailQuery();
		this.GetHandler().GetMailSession().Render(output, options);
	}
}
