/*
 * Holds an AiRasterImageSection through the Section property. WriteDocument, WriteStyle and
 * WriteLayer have empty bodies, so calling them writes nothing.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiImageHolder : AiObjectBase, IAiDocumentWriter
{
    private AiRasterImageSection section;

    public AiImageHolder()
    {
    }

    internal AiRasterImageSection Section
    {
        get { return section; }
        set { section = value; }
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string segment, AiFormatVersion version, ValueConverter converter)
    {
    }

    public void WriteStyle(IAttributeSetter setter)
    {
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
    }
}
