/*
 * Pixel loader that writes each ARGB32 block it receives into a raster image at the given
 * rectangle, ignoring the start and end points.
 */
using System;
using Aspose.PSD;

internal sealed class RasterImagePixelLoader : IPartialArgb32PixelLoader
{
    private readonly RasterImage image;

    public RasterImagePixelLoader(RasterImage image)
    {
        this.image = image;
    }

    public void Process(Rectangle rectangle, Int32[] pixels, Point start, Point end)
    {
        this.image.SaveArgb32Pixels(rectangle, pixels);
    }
}
