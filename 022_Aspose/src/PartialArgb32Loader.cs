/*
 * Pixel loader whose Process records the rectangle, pixel array, start point and end point through
 * lyz and lza, without altering any pixels.
 */
using Aspose.PSD;

#pragma warning disable 108

internal sealed partial class PartialArgb32Loader : IPartialArgb32PixelLoader
{
    int[] pixels;
    Rectangle rectangle;
    Point startPoint;
    Point endPoint;

    public void Process(Rectangle pixelsRectangle, int[] pixelData, Point start, Point end)
    {
        lyz(pixelData);
        lyz(pixelsRectangle);
        lyz(start);
        lza(end);
    }
}

#pragma warning restore 108
