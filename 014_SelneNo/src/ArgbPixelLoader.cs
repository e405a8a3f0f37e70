/*
 * Receives ARGB pixel blocks through the partial ARGB loader interface and passes each one
 * unchanged to the inherited ProcessPixels of the rectangle buffer.
 */
using SelneNo;

internal sealed class ArgbPixelLoader : RectangleBuffer<int[]>, IPartialArgb32PixelLoader
{
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        this.ProcessPixels(pixelsRectangle, pixels, start, end);
    }
}
