/*
 * Applies an adjustment layer to a raster image: the image's pixels are read, passed with the
 * bounds and both points to the layer's amew, and the first array of the result is saved back over
 * the bounds.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class AdjustmentLayerRenderer : LayerRenderer
{
    protected AdjustmentLayerRenderer(Layer layer, Size size) : base(layer, size)
    {
    }

	public override void Composite(Rectangle bounds, RasterImage image, Point sourcePoint, Point destinationPoint)
	{
		using (ExportScopeFactory.adox())
		{
			Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers.AdjustmentLayer adjustmentLayer = (Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers.AdjustmentLayer)this.GetLayer();
			PixelBuffer2 buffer = new PixelBuffer2();
			// The read covers all of image.Bounds, not only the bounds that are written back.
			image.LoadPartialArgb32Pixels(image.Bounds, buffer);
			Pair<int[], Rectangle> result = adjustmentLayer.amew(bounds, buffer.acrl(), sourcePoint, destinationPoint);
			image.SaveArgb32Pixels(bounds, result.First());
		}
	}
}
