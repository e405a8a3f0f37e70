/*
 * Writes one page to a stream. When htmlOptions.ktb() is true it writes the renderer's source text
 * whatever the page index; otherwise it writes that page's HTML.
 */
using System.IO;

internal sealed class StreamContentWriter : HtmlResourceViewBase
{
	private readonly WordsPageRenderer renderer;

	private WordsPageRenderer GetRenderer()
	{
		return this.renderer;
	}

	protected internal override void WritePageStream(int pageIndex, Stream targetStream)
	{
		if (this.htmlOptions.ktb())
		{
			this.GetRenderer().WriteSourceText(targetStream);
			return;
		}
		this.GetRenderer().SaveAsHtmlPage(pageIndex, targetStream);
	}
}
