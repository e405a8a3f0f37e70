/*
 * Renders a region by loading all of the image's pixels and passing them, with the area and both
 * points, to the PSD context's ReadPixelRegion. The returned pixels are saved into the area only.
 */
using SelneNo;

[Label]
internal sealed class PixelRegionFilter : RasterOperationBase
{
	protected PixelRegionFilter(PsdLayer layer, Size size)
		: base(layer, size)
	{
	}

	public override void Render(Rectangle area, RasterImage image, Point sourcePoint, Point targetPoint)
	{
		PsdImageBase psdImage = (PsdImageBase)GetContext();
		Argb32PixelLoader loader = new Argb32PixelLoader();
		image.LoadPartialArgb32Pixels(image.Bounds, loader);
		Pair2<int[], Rectangle> result = psdImage.ReadPixelRegion(area, loader.GetPixels(), sourcePoint, targetPoint);
		image.SaveArgb32Pixels(area, result.GetFirst());
	}
}
