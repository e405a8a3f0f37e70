/*
 * Renders a PSD fill layer through the layer pixel loader base. Partial ARGB loading is handed off
 * to a shared resource host. The vector-mask helper reads the layer's vector path resource, builds
 * mask data through the render state, and writes the masked pixels back into an image.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Psd fill layer.
/// </summary>
internal sealed partial class FillLayerRenderer : LayerPixelLoader
{
    private readonly FillLayer fillLayer;
    private readonly FillLayerRenderState renderState = new FillLayerRenderState();

    public FillLayerRenderer(FillLayer rFillLayer)
        : base(rFillLayer, rFillLayer.Palette, rFillLayer.avgq())
    {
        fillLayer = rFillLayer;
    }

    public override void LoadPartialArgb32Pixels(Rectangle rect, IPartialArgb32PixelLoader pixelLoader)
    {
        // The renderer, the rectangle and the target loader are packed in this order, and the
        // array goes to the host's rjh call along with the host's resource stream.
        object[] args = new object[] {this, rect, pixelLoader};
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    private void ApplyVectorMask(RasterImage img, Rectangle rectangle)
    {
        // Layers without a vector path resource are left unmasked, and the method returns at once.
        VectorPathDataResource vectorPath = (VectorPathDataResource)fillLayer.ammo(typeof(VectorPathDataResource));
        if (vectorPath == null)
            return;

        // The mask is sized from the layer container's width and height. The mask loader covers a
        // rectangle at the origin with the mask's own size, and the offset writer saves into img,
        // so img must also be an IArgbPixelSaver or the cast throws.
        Pair<Rectangle, ChunkedByteArray> pair = renderState.mid(vectorPath, fillLayer.Container.Width, fillLayer.Container.Height);
        var loader = new IPartialArgb32PixelLoader[]
        {
               new MaskLoader(pair.Second(), new Rectangle(Point.Empty, pair.First().Size)),
                new OffsetPixelWriter((IArgbPixelSaver)img)
        };

        // The two loaders are chained, wrapped with img in an adapter, and driven over the
        // requested rectangle with no progress reporter.
        var compoundLoader = new PixelLoaderChain(loader);
        Argb32LoaderAdapter adapter = new Argb32LoaderAdapter(img, compoundLoader);
        PixelPipeline.gry(rectangle, (IRegionSetter)adapter, (IProgressReporter)null);
    }

    private sealed partial class FillLayerRenderState
    {
        private byte[][] maskRows;
        private ChunkedByteArray maskData;
        private Rectangle maskBounds;

        public FillLayerRenderState()
        {
        }
    }
}
