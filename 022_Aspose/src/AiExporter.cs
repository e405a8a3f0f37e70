/*
 * Supplies the document, style and layer callbacks of the writer interface with empty bodies, so
 * every call returns without writing anything.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiExporter : IAiDocumentWriter
{
	public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
	{
	}

	public void WriteStyle(IAttributeSetter setter)
	{
	}

	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
	}
}
