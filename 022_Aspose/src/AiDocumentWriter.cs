/*
 * Writes the style and layer parts of an AI document, with style output depending on the format
 * version given to WriteDocument. WriteDocument stores only that version, so it has to run before
 * WriteStyle. WriteLayer resets the brush and applies a new AffineMatrix2.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiDocumentWriter : IAiDocumentWriter
{
    private AiFormatVersion version;

    public AiDocumentWriter()
        : base()
    {
    }

    public void WriteDocument(AiDocument psInputSource, AiDocumentContext gDevice, string classType, AiFormatVersion version, ValueConverter options)
    {
        this.version = version;
    }

    public void WriteStyle(IAttributeSetter prologStructure)
    {
        // PsAdobe20 and PsAdobe30 both write nothing here; only other versions reach the
        // aeow().yqb() call.
        if (this.version != AiFormatVersion.PsAdobe20)
        {
            if (this.version == AiFormatVersion.PsAdobe30)
            {
                return;
            }
            prologStructure.aeow().yqb();
        }
    }

    public void WriteLayer(CanvasContext beginLayer, IGraphicsState layerCoordinates)
    {
        beginLayer.ResetBrush();

        layerCoordinates.yqb();
        beginLayer.ApplyTransform(new AffineMatrix2());
    }
}
