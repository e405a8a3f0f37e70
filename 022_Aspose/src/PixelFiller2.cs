/*
 * Abstract base whose subclasses put pixel values into an image area.
 */
using Aspose.PSD;

internal abstract class PixelFiller2
{
    public abstract void FillPixels(RasterImage image, Rectangle area, int[] pixels);
}
