/*
 * Abstract base that stores a layer and a size once at construction and exposes them read-only to
 * subclasses, which implement Composite to draw a region into a raster image.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal abstract class LayerRenderer
{
    private Layer layer;
    private Size size;

    protected LayerRenderer(Layer layer, Size size)
    {
        SetSize(size);
        SetLayer(layer);
    }

    public abstract void Composite(Rectangle rectangle, RasterImage image, Point destPoint, Point sourcePoint);

    protected Layer GetLayer()
    {
        return this.layer;
    }

    private void SetLayer(Layer layer)
    {
        this.layer = layer;
    }

    protected Size GetSize()
    {
        return this.size;
    }

    private void SetSize(Size size)
    {
        this.size = size;
    }

}
