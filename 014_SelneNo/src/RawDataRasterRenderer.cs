/// <summary>
/// Draws a PSD layer into a destination raster, either by blending its pixels or by passing the
/// visible area to a raw-data loader. The visible area is the layer rectangle clipped to a window
/// of the drawer's size at the destination point. Without a loader, that area is also clipped to
/// the source rectangle. Any raw sub-layers are first rendered into a temporary buffer. The result
/// is then blended over the destination using the layer's blend mode and effective opacity.
/// </summary>
[TagAttribute]
internal sealed class RawDataRasterRenderer : RasterDrawer
{
    private readonly SelneNo.RawDataSettings rawDataSettings;

    private readonly SelneNo.IPartialRawDataLoader partialRawDataLoader;

    private readonly PsdLayer dataSource;

    public RawDataRasterRenderer(PsdLayer dataSource, SelneNo.Size size, SelneNo.RawDataSettings rawDataSettings, SelneNo.IPartialRawDataLoader partialRawDataLoader)
        : base(dataSource, size)
    {
        this.rawDataSettings = rawDataSettings;
        this.partialRawDataLoader = partialRawDataLoader;
        this.dataSource = dataSource;
    }

    public PsdLayer GetDataSource()
    {
        return dataSource;
    }

    public SelneNo.IPartialRawDataLoader GetPartialRawDataLoader()
    {
        return partialRawDataLoader;
    }

    public override void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle sourceRectangle, SelneNo.RasterImage destinationImage, SelneNo.Point destinationPoint, SelneNo.Point offset)
    {
        DrawRawData(sourceRectangle, destinationImage, destinationPoint, offset);
    }

    public void DrawRawData(SelneNo.Rectangle sourceRectangle, SelneNo.RasterImage destinationImage, SelneNo.Point destinationPoint, SelneNo.Point offset)
    {
        var layer = GetDataSource();
        var bounds = layer.GetRectangle();
        var rectangle = new SelneNo.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        int x = destinationPoint.X;
        int y = destinationPoint.Y;
        var drawerSize = GetSize();
        var width = drawerSize.Width;
        var drawerSize2 = GetSize();
        var visibleArea = SelneNo.Rectangle.Intersect(rectangle, new SelneNo.Rectangle(x, y, width, drawerSize2.Height));
        // With a loader from the constructor, the else branch hands it only the visible area, and
        // sourceRectangle and blending are not used.
        if (partialRawDataLoader == null)
        {
            var drawArea = SelneNo.Rectangle.Intersect(visibleArea, sourceRectangle);
            // Nothing is drawn when drawArea.cyto is false.
            if (drawArea.cyto)
            {
                // The pixel array spans the whole source rectangle, even when drawArea is smaller.
                // A source of 64 by 32 allocates 2048 ints.
                SelneNo.IPartialArgb32PixelLoader layerLoader = new LayerRenderer.LayerPixelLoader(layer, drawArea, destinationPoint, sourceRectangle, new int[sourceRectangle.Width * sourceRectangle.Height]);
                var rawLayers = LayerRenderer.LayerCompositor.CollectRawLayers(layer);
                BufferedArgbImage buffer = null;
                try
                {
                    // When raw sub-layers exist, the chain renders them into buffer, and buffer
                    // then replaces the layer loader as the pixel source for blending.
                    if (rawLayers.Length != 0)
                    {
                        buffer = new BufferedArgbImage(destinationImage, sourceRectangle.Width, sourceRectangle.Height);
                        var loaderChain = LayerRenderer.LayerCompositor.CreateLoaderChain(layerLoader, buffer, sourceRectangle, rawLayers);
                        TileProcessor.Process(sourceRectangle, loaderChain, null);
                        layerLoader = buffer;
                    }

                    // The source's top-left, clamped at zero, sets a negative offset, so left -5
                    // and top 10 give (0, -10). The second loader wraps the destination as its
                    // pixel writer.
                    var compositeLoader = new CompositePixelLoader2(new SelneNo.IPartialArgb32PixelLoader[]
                    {
                        new PartialPixelLoader(layerLoader, sourceRectangle, layer.GetBlendModeKey(), layer.ComputeEffectiveOpacity(), new SelneNo.Point(-System.Math.Max(0, sourceRectangle.Left), -System.Math.Max(0, sourceRectangle.Top)), true),
                        new PartialArgbPixelLoader((IPixelWriter)destinationImage)
                    });
                    var pixelLoader = new PartialPixelLoader2(destinationImage, compositeLoader);
                    TileProcessor.Process(sourceRectangle, (IRegionInvalidator)pixelLoader, null);
                }
                finally
                {
                    // buffer exists only when raw sub-layers were found, and it is disposed even
                    // if processing throws.
                    if (buffer != null)
                    {
                        buffer.Dispose();
                    }
                }
            }
        }
        else
        {
            layer.LoadRawData(visibleArea, rawDataSettings, partialRawDataLoader);
        }
    }
}
