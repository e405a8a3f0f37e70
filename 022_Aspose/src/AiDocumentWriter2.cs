/// <summary>
/// Implements IAiDocumentWriter with method bodies that do nothing, so writing a document, a style
/// or a layer through this writer produces no output.
/// </summary>
internal sealed class AiDocumentWriter2 : IAiDocumentWriter
{
	#region Constructors

	public AiDocumentWriter2()
	{
	}

	#endregion

	#region Methods

	public void WriteDocument(AiDocument document, AiDocumentContext context, System.String name, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter)
	{
	}

	public void WriteStyle(IAttributeSetter setter)
	{
	}

	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
	}

	#endregion
}
