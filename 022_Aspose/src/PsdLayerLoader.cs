using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

/// <summary>
/// Forwards a layer and a size to LayerRenderer and adds no behavior.
/// </summary>
internal sealed class PsdLayerLoader : LayerRenderer
{
    protected PsdLayerLoader(Layer layer, Size size)
        : base(layer, size)
    {
    }
}
