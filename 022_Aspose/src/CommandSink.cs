/*
 * Implements IAiDocumentWriter with empty bodies: every call returns at once and writes nothing.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class CommandSink : IAiDocumentWriter
{
	public void WriteDocument(AiDocument image, AiDocumentContext psd, string filePath, AiFormatVersion version, ValueConverter options)
	{
	}

	public void WriteStyle(IAttributeSetter image)
	{

	}

	public void WriteLayer(CanvasContext image, IGraphicsState options)
	{

	}
}
