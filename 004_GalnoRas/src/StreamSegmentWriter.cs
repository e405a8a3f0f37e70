/*
 * Passes rendered HTML page streams to an array writer: in single-file mode the whole stream is
 * written as one, otherwise it is written together with its page number.
 */
using System.IO;

internal sealed class StreamSegmentWriter : HtmlPageRenderer2
{
	private readonly ArrayStreamWriter2 writer;

	private ArrayStreamWriter2 GetWriter()
	{
		return writer;
	}

	protected internal override void WritePage(int pageNumber, Stream stream)
	{
		if (htmlOptions.IsSingleFile())
		{
			GetWriter().WriteAll(stream);
		}
		else
		{
			GetWriter().WritePage(pageNumber, stream);
		}
	}
}
