/*
 * Expands a byte array of palette indices covering a fixed bounds rectangle into ARGB ints on
 * demand. Each requested rectangle is clipped to those bounds, looked up through the color table
 * and pushed to the supplied partial loader, while the size methods report four bytes per pixel.
 */
using System;
using SelneNo;

internal sealed class IndexedPixelFeeder : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    private readonly byte[] indices;
    private readonly IPartialArgb32PixelLoader loader;
    private readonly int[] colors;
    private readonly MemoryTracker owner;
    private Rectangle bounds;

    public IndexedPixelFeeder(byte[] indices, Rectangle bounds, int[] colors, IPartialArgb32PixelLoader loader, MemoryTracker owner)
    {
        this.colors = colors;
        this.indices = indices;
        this.bounds = bounds;
        this.loader = loader;
        this.owner = owner;
    }

    public MemoryTracker Owner()
    {
        return this.owner;
    }

    public void SetOwner(MemoryTracker value)
    {
        // The owner is fixed at construction, and any attempt to change it is refused.
        throw new NotSupportedException();
    }

    public void LoadPartialPixels(Rectangle rectangle)
    {
        Rectangle area = Rectangle.Intersect(this.bounds, rectangle);
        // A request lying outside the bounds gives an empty intersection, and the loader is not
        // called.
        if (!area.IsEmpty && area.Height > 0 && area.Width > 0)
        {
            int[] array = new int[area.Width * area.Height];
            for (int y = area.Top; y < area.Bottom; y++)
            {
                // The source stride is bounds.Width and the target stride is area.Width. Rows use
                // area's own x range from 0, offset by area.Left - bounds.Left in the source row.
                int sourceOffset = (y - this.bounds.Top) * this.bounds.Width + (area.Left - this.bounds.Left);
                int targetOffset = (y - area.Top) * area.Width;
                for (int x = 0; x < area.Width; x++)
                {
                    // Every index byte must be a valid position in colors.
                    array[x + targetOffset] = this.colors[this.indices[x + sourceOffset]];
                }
            }
            this.loader.Process(area, array, area.Location, new Point(area.Right, area.Bottom));
        }
    }

    public ulong GetRectangleSize(Rectangle rectangle)
    {
        // Size is height × width × 4, so a 10×3 rectangle gives 3 × 10 × 4 = 120.
        return (ulong)rectangle.Height * this.GetRectangleOffset(rectangle);
    }

    public ulong GetRectangleOffset(Rectangle rectangle)
    {
        return (ulong)rectangle.Width * this.GetTotalSize();
    }

    public ulong GetTotalSize()
    {
        return 4uL;
    }
}
