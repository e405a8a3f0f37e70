/*
 * Blends a source pixel region onto a caller's pixel buffer, but only where the requested area
 * meets a fixed bounds rectangle, using a byte opacity and a blender chosen by color. The first
 * constructor draws the source through a RectangleDrawer into a BoundsState2. The second asks a
 * supplied region filler for pixels. FillRegion gets the source pixels from GetSourceRegion, picks
 * BlendColor or BlendKeepAlpha from the blendAlpha flag, and hands both to BlendPixels, which
 * walks the region pixel by pixel. Source pixels whose top byte is zero leave the target pixel as
 * it is.
 */
using ZenviNor;

[StringValue]
internal sealed class ImageBlender : IRegionFiller
{
    private ArgbColor4 color;
    private byte opacity;
    private Rectangle bounds;
    private IRegionFiller source;
    private RectangleDrawer drawer;
    private bool blendAlpha;
    private bool useDrawer;
    private Point offset;

    public ImageBlender(IBoundsHandler handler, Rectangle bounds, ArgbColor4 color, byte opacity, Point offset = default(Point), bool blendAlpha = true)
    {
        this.bounds = bounds;
        this.offset = offset;
        this.blendAlpha = blendAlpha;
        this.color = color;
        this.opacity = opacity;
        // Only this constructor sets useDrawer, so the other constructor always takes the region
        // filler path in GetSourceRegion.
        useDrawer = true;
        source = new BoundsState2();
        drawer = new RectangleDrawer(handler, source);
    }

    public ImageBlender(IRegionFiller source, Rectangle bounds, ArgbColor4 color, byte opacity, Point offset = default(Point), bool blendAlpha = true)
    {
        this.bounds = bounds;
        this.blendAlpha = blendAlpha;
        this.color = color;
        this.opacity = opacity;
        this.offset = offset;
        this.source = source;
    }

    public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
    {
        Rectangle intersection = Rectangle.Intersect(area, bounds);
        Pair5<int[], Rectangle> sourceRegion = GetSourceRegion(area);
        BlendFunction blend;
        if (blendAlpha)
        {
            blend = BlendColor;
        }
        else
        {
            blend = BlendKeepAlpha;
        }

        if (!intersection.IsEmpty)
        {
            BlendPixels(pixels, area, sourceRegion.GetFirst(), sourceRegion.GetSecond(), color, opacity, blend);
        }
    }

    private Pair5<int[], Rectangle> GetSourceRegion(Rectangle area)
    {
        Rectangle intersection = Rectangle.Intersect(area, bounds);
        // The source rectangle is the intersection moved into bounds-local coordinates and shifted
        // by offset. For example, with bounds left 10, intersection left 15 and offset X 2, the
        // source starts at X 7. The target rectangle keeps absolute coordinates.
        Rectangle sourceArea = new Rectangle(intersection.Left - bounds.Left + offset.X, intersection.Top - bounds.Top + offset.Y, intersection.Width, intersection.Height);
        Rectangle targetArea = new Rectangle(intersection.Left, intersection.Top, intersection.Width, intersection.Height);
        // In the drawer path, tiles are written into the BoundsState2 and its indices are returned
        // with the intersection rectangle, so BlendPixels visits only the intersection.
        if (useDrawer)
        {
            TileWriter2.WriteTiles(sourceArea, drawer, null);
            return new Pair5<int[], Rectangle>(((BoundsState2)source).GetIndices(), targetArea);
        }

        // In the filler path the whole requested area is filled and returned, with its corner
        // points shifted by offset, so BlendPixels visits the whole area and not just the
        // intersection.
        int[] sourcePixels = new int[area.Width * area.Height];
        source.FillRegion(area, sourcePixels, new Point(area.Left + offset.X, area.Top + offset.Y), new Point(area.Right + offset.X, area.Bottom + offset.Y));
        return new Pair5<int[], Rectangle>(sourcePixels, area);
    }

    private void BlendPixels(int[] pixels, Rectangle area, int[] sourcePixels, Rectangle sourceArea, ArgbColor4 blendColor, byte blendOpacity, BlendFunction blend)
    {
        ColorBlenderBase2 blender = HandlerRegistry.GetHandler(blendColor);
        // Both buffers are row-major. An index is the column within its rectangle plus the row
        // times that rectangle's width. For example, in an area at (0,0) of width 4, the pixel at
        // x 1, y 2 is at index 9.
        for (int x = sourceArea.Left; x < sourceArea.Right; x++)
        {
            for (int y = sourceArea.Top; y < sourceArea.Bottom; y++)
            {
                int targetIndex = x - area.Left + (y - area.Top) * area.Width;
                int sourceIndex = x - sourceArea.Left + (y - sourceArea.Top) * sourceArea.Width;
                pixels[targetIndex] = blend(blender, pixels[targetIndex], sourcePixels[sourceIndex], blendOpacity);
            }
        }
    }

    /// <summary>
    /// The target's top byte is kept and only the lower three bytes come from the blended result.
    /// </summary>
    public static int BlendKeepAlpha(ColorBlenderBase2 blender, int target, int source, byte opacity)
    {
        int blended = BlendColor(blender, target, source, opacity);
        return (target >> 24 & 255) << 24 | (blended >> 16 & 255) << 16 | (blended >> 8 & 255) << 8 | blended & 255;
    }

    public static int BlendColor(ColorBlenderBase2 blender, int target, int source, byte opacity)
    {
        // The arithmetic shift gives zero only when the top byte is zero, so fully transparent
        // source pixels return the target unchanged without calling the blender.
        if (source >> 24 == 0)
        {
            return target;
        }

        return blender.Blend(target, source, opacity);
    }

    private delegate int BlendFunction(ColorBlenderBase2 blender, int target, int source, byte opacity);
}
