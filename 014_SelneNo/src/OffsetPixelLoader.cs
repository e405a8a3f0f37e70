/*
 * Forwards a block of ARGB pixels to a writer after shifting its rectangle by a fixed offset,
 * which defaults to (0, 0). Left and top are clamped at 0, while width and height stay the same.
 * Example: offset (-5, 2) moves a rectangle at (3, 4) to (0, 6).
 */
using System;
using SelneNo;

internal sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
{
    private readonly IArgbPixelWriter pixelWriter;

    private Point offset;

    public OffsetPixelLoader(IArgbPixelWriter writer)
        : this(writer, new Point(0, 0))
    {
    }

    public OffsetPixelLoader(IArgbPixelWriter writer, Point borders)
    {
        pixelWriter = writer;
        offset = borders;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point currentPos, Point imagePos)
    {
        Rectangle imageRectangle = new Rectangle(Math.Max(0, rectangle.Left + offset.X), Math.Max(0, rectangle.Top + offset.Y), rectangle.Width, rectangle.Height);
        pixelWriter.SaveArgb32Pixels(imageRectangle, pixels);
    }
}
