/*
 * Supplies a shape layer's pixels by rendering its path, stroke and fill into a temporary image
 * the size of the layer, then copying the requested rectangle out of it.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class ShapeLayerImage : LayerPixelLoader
{
    private readonly ShapeLayer _layer;

    private VectorStrokeRenderer _renderer;

    public ShapeLayerImage(ShapeLayer layer)
        : base(layer, layer.Palette, layer.GetLoadOptions())
    {
        _layer = layer;
        _renderer = new VectorStrokeRenderer(_layer.Path, _layer.Stroke, _layer.Fill, new ResourceFactory(_layer.ResourceContainer));
    }

    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        using (TransformedRasterImage image = new TransformedRasterImage((RasterImage)null, _layer.Width, _layer.Height))
        {
            _renderer.SetTargetImage(image);
            // Bounds are computed from the container size only while the renderer has no size yet.
            // The whole layer is rendered on each call, however small the requested rectangle is.
            if (_renderer.GetSize() == Size.Empty)
            {
                _renderer.ComputeBounds(_layer.Container.Size);
            }

            PixelPipeline.Process(image.Bounds, _renderer, null);
            image.LoadPartialArgb32Pixels(rectangle, pixelLoader);
        }
    }

    public Rectangle ComputeBounds(Size size)
    {
        return _renderer.ComputeBounds(size);
    }
}
