/*
 * A layer renderer that stores raw-data settings and a partial raw-data loader, and passes the
 * layer and size to its base.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class LayerRawDataRegion : LayerRenderer
{
    private readonly RawDataSettings settings;
    private readonly IPartialRawDataLoader loader;

    public LayerRawDataRegion(Layer layer, Size size, RawDataSettings settings, IPartialRawDataLoader loader) : base(layer, size)
    {
        this.settings = settings;
        this.loader = loader;
    }
}
