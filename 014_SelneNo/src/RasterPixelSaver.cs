/*
 * Forwards each pixel block straight to the image's SaveArgb32Pixels and ignores both Point
 * arguments.
 */
using SelneNo;

internal sealed class RasterPixelSaver : IPartialArgb32PixelLoader
{
    private readonly RasterImage image;

    public RasterPixelSaver(RasterImage image)
    {
        this.image = image;
    }

    public void Process(Rectangle bounds, int[] pixels, Point virtualBuffrefPoint, Point virtualBuffrefSize)
    {
        image.SaveArgb32Pixels(bounds, pixels);
    }
}
