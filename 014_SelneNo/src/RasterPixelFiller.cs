/*
 * Abstract base declaring one operation over an image rectangle and an int pixel array.
 */
#pragma warning disable CS1591

using SelneNo;
internal abstract class RasterPixelFiller
{
    public abstract void FillPixels(RasterImage image, Rectangle area, int[] pixels);
}
