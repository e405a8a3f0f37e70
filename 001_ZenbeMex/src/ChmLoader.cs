/*
 * Adapts a stream to IStreamHandle for CHM input: it keeps ChmLoadOptions, wrapping any other
 * options type, and Open runs a DocumentLoader over the stream into the given document.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class ChmLoader : IStreamHandle
{
	private readonly Stream stream;

	private readonly ChmLoadOptions loadOptions;

	private readonly ZenbeMex.Document document;

	internal ChmLoader(Stream stream, LoadOptions options, ZenbeMex.Document document)
	{
		this.stream = stream;
		loadOptions = ((options is ChmLoadOptions) ? ((ChmLoadOptions)options) : new ChmLoadOptions(options));
		this.document = document;
	}

	public bool IsOpen()
	{
		return false;
	}

	public Stream GetStream()
	{
		return null;
	}

	public void Open()
	{
		DocumentLoader loader = new DocumentLoader(stream, document, loadOptions);
		loader.acuq();
	}
}
