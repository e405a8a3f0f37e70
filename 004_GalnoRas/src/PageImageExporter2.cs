/*
 * Passes each page stream to the held writer as a bitmap at the shared quality setting, so page
 * index 1 goes to slot 0.
 */
using System.IO;

internal sealed class PageImageExporter2 : JpgViewBase
{
	private readonly ArrayStreamWriter2 writer;

	private ArrayStreamWriter2 GetWriter()
	{
		return this.writer;
	}

	/// <inheritdoc />
	protected internal override void WritePage(int sourceIndex, Stream pageStream)
	{
		byte quality = RenderSettings3.Quality;
		GetWriter().WriteBitmap(sourceIndex - 1, pageStream, quality);
	}
}
