/*
 * Stores only the format version passed to WriteDocument. WriteStyle uses it to skip the
 * graphics-state matrix reset for PsAdobe20 and PsAdobe30 documents. WriteLayer ignores the
 * version and resets both matrices before opening a clip.
 */
using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Remembers the document format version and resets drawing state accordingly.
/// </summary>
internal sealed class AiVersionTracker : IAiDocumentWriter
{
    private AiFormatVersion formatVersion;

    public AiVersionTracker()
    {
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
    {
        // The document, context, name and converter are not used; only the version is kept.
        this.formatVersion = version;
    }

    public void WriteStyle(IAttributeSetter attributes)
    {
        if (this.formatVersion != AiFormatVersion.PsAdobe20 && this.formatVersion != AiFormatVersion.PsAdobe30)
        {
            attributes.GetGraphicsState().ResetMatrix();
        }
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        canvas.ResetMatrix();
        state.ResetMatrix();
        canvas.BeginClip();
    }
}
