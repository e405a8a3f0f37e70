/// <summary>
/// Reads a line-join index from the first binder that wlr(1) returns for the document. It then
/// applies the matching GDI+ line join to a copy of the canvas's current stroke style.
/// </summary>
internal sealed class LineJoinHandler : IAiDocumentWriter
{
    private int lineJoinIndex;
    public LineJoinHandler()
    {
    }

    public void WriteDocument(AiDocument document, AiDocumentContext context, string path, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter)
    {
        IRendererBinder[] binders = document.wlr(1);
        GradientScalarAdapter adapter = binders[0] as GradientScalarAdapter;
        // Kept for later WriteLayer calls, so WriteDocument must run before them.
        lineJoinIndex = adapter.GetIndex();
    }

    public void WriteStyle(IAttributeSetter setter)
    {
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        StrokeStyle current = canvas.GetBrush();
        StrokeStyle style;
        // With no current style, a default built from RgbColor(0) is used; otherwise a clone is
        // changed so that the canvas's existing style stays untouched.
        if (current == null)
        {
            style = new StrokeStyle(new RgbColor(0));
        }
        else
        {
            style = current.Clone();
        }

        // Index 0 maps to miter, 1 to round and 2 to bevel; any other value returns without
        // setting a style on the canvas.
        switch (lineJoinIndex)
        {
        default:
            return;
        case 0:
            style.LineJoin(System.Drawing.Drawing2D.LineJoin.Miter);
            break;
        case 1:
            style.LineJoin(System.Drawing.Drawing2D.LineJoin.Round);
            break;
        case 2:
            style.LineJoin(System.Drawing.Drawing2D.LineJoin.Bevel);
            break;
        }

        canvas.SetBrush(style);
    }
}
