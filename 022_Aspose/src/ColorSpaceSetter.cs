using Aspose.PSD.FileFormats.Ai;

/// <summary>
/// Captures a color space handler while a document is written, then applies it as a transform to
/// the graphics state of each styled element and layer.
/// </summary>
internal sealed class ColorSpaceSetter : IAiDocumentWriter
{
    internal ColorSpaceHandler ColorSpace;

    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, AiFormatVersion version, ValueConverter converter)
    {
        IRendererBinder[] binders = document.GetBinders(1);
        // Only the first binder is read, cast to ElementName. If the converter returns something
        // other than a ColorSpaceHandler, the field becomes null.
        this.ColorSpace = converter.Invoke(((ElementName)binders[0]).GetValue(), AiCommand.ColorSpace) as ColorSpaceHandler;
    }

    public void WriteStyle(IAttributeSetter setter)
    {
        setter.GetGraphicsState().ApplyTransform(this.ColorSpace);
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        state.ApplyTransform(this.ColorSpace);
    }
}
