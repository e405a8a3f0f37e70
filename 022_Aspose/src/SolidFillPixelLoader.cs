/*
 * Paints one ARGB colour into every pixel of each delivered block that falls inside a fixed
 * rectangle and leaves the others as they were.
 */
using Aspose.PSD;

internal sealed class SolidFillPixelLoader : IPartialArgb32PixelLoader
{
    private readonly int color;

    private readonly Rectangle bounds;

    internal SolidFillPixelLoader(int color, Rectangle bounds)
    {
        this.color = color;
        this.bounds = bounds;
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point pixelsOffsets, Point pixelsLoaderOffsets)
    {
        Rectangle region = Rectangle.Intersect(pixelsRectangle, bounds);
        // Shifts the overlap into block-local coordinates: a block at (100,50) with overlap at
        // (120,60) gives (20,10).
        region.Location -= new Size(pixelsOffsets);

        for (int y = region.Y; y < region.Bottom; y++)
        {
            // The buffer is row-major, so with width 40 the pixel (20,10) lands at index 420; an
            // empty overlap skips both loops.
            int rowOffset = y * pixelsRectangle.Width;
            for (int x = region.X; x < region.Right; x++)
            {
                int index = x + rowOffset;
                pixels[index] = this.color;
            }
        }
    }
}
