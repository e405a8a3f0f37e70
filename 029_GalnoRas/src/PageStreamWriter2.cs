/*
 * Writes the requested page of the loader's payload to the output in the format
 * DocumentFormat.Jpeg2() gives, passing the page number on unchanged.
 */
using System.IO;

internal sealed class PageStreamWriter2 : PngViewBase
{
	private readonly ViewInfoLoader loader;

	private ViewInfoLoader GetLoader()
	{
		return this.loader;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		this.GetLoader().Payload().SavePage(output, DocumentFormat.Jpeg2(), pageNumber);
	}
}
