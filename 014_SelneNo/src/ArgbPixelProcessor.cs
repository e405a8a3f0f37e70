/*
 * Redraws one area of a raster image through its canvas: the whole image is loaded as ARGB32
 * pixels and handed to the canvas with the area and both points, then the first pixel set it
 * returns is saved back into that area.
 */
using SelneNo;

[TagAttribute]
internal sealed class ArgbPixelProcessor : RasterDrawer
{
    public override void __ncde202f9ef21f9d6f31775b1(Rectangle area, RasterImage image, Point sourcePoint, Point destinationPoint)
    {
        PartialArgb32Loader2 loader;
        var canvas = (ImageSourceBase)GetCanvas();

        loader = new PartialArgb32Loader2();
        image.LoadPartialArgb32Pixels(image.Bounds, loader);

        var result = canvas.__n0dc689aaffe4de609c122d8b(area, loader.GetPixels(), sourcePoint, destinationPoint);

        var pixels = result.First();

        image.SaveArgb32Pixels(area, pixels);
    }
}
