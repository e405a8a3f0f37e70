/// <summary>
/// Layer type derived from ImageLayerBase that keeps a private array of image layers.
/// </summary>
internal sealed class LayerSet2 : ImageLayerBase
{
    private ImageLayer[] layers;
    public LayerSet2()
    {
    }
}
