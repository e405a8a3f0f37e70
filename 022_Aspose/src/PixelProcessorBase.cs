/*
 * Abstract base whose one method processes an int pixel array covering a rectangle of a raster
 * image.
 */
using Aspose.PSD;

internal abstract class PixelProcessorBase
{
    /// <param name="image">The image.</param>
    /// <param name="rect">The rect.</param>
    /// <param name="pixels">The pixels.</param>
    public abstract void ProcessPixels(RasterImage image, Rectangle rect, int[] pixels);
}
