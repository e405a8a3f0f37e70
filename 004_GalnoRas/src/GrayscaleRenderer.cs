/*
 * Turns raster images grayscale in place and leaves any other image, and the graphics argument,
 * untouched.
 */
using SelneNo;

internal sealed class GrayscaleRenderer : ImageTransform {
    internal override void Apply(Image image, Graphics graphics) {
        RasterImage rasterImage = image as RasterImage;
        if (rasterImage == null)
            return;
        rasterImage.Grayscale();
    }
}
