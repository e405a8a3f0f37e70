/// <summary>
/// Renderer for a text layer that keeps its own TextLayer reference. It resets the inherited gfr to
/// an empty rectangle and gfq to the given group index.
/// </summary>
internal sealed class TextLayerRenderer : mt
{
    readonly Aspose.PSD.FileFormats.Psd.Layers.TextLayer textLayer;
    public TextLayerRenderer(Aspose.PSD.FileFormats.Psd.Layers.TextLayer textLayer, LayerGroupIndex groupIndex) : base(textLayer, groupIndex)
    {
        this.textLayer = textLayer;
        gfr = Aspose.PSD.Rectangle.Empty;
        gfq = groupIndex;
    }
}
