/*
 * Keeps an int-per-pixel buffer over a rectangle and exchanges pixel blocks with it through
 * PixelCompositor. Both constructors set the bounds before allocating, because GetDpiX and GetDpiY
 * return the bounds' width and height; a 4 × 3 rectangle gives 12 ints. FillRegion works on the
 * part of an area inside the bounds, while Layout passes the area on unclipped.
 */
using ZenviNor;
[StringValue]
internal sealed partial class PixelBuffer6 : IRegionFiller, IBoundsHandler, IRegionRenderer, ILayoutWriter, IViewportMetrics
{
    private int[] pixels;
    private Rectangle bounds;

    public PixelBuffer6(Rectangle rect)
    {
        SetBounds(rect);
        AllocatePixels();
    }

    public PixelBuffer6(int width, int height)
    {
        SetBounds(new Rectangle(0, 0, width, height));
        AllocatePixels();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Size GetSize()
    {
        return GetBounds().Size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle rectangle)
    {
        bounds = rectangle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetDpiX()
    {
        return GetBounds().Width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetDpiY()
    {
        return GetBounds().Height;
    }

    public void FillRegion(Rectangle area, int[] data, Point start, Point end)
    {
        // The array must hold exactly area.Width × area.Height values, so a 10 × 5 area needs 50.
        if (data.Length != area.Width * area.Height)
        {
            throw new FormatException(ResourceStrings2.GetString(-923675823));
        }
        // Clipping keeps the copy inside the buffer; an area wholly outside gives an empty
        // rectangle.
        Rectangle rect = Rectangle.Intersect(GetBounds(), area);
        PixelCompositor.CopyRegion(pixels, GetBounds(), data, rect);
    }

    public void Layout(Rectangle area, int[] data)
    {
        PixelCompositor.CopyOverlap(pixels, GetBounds(), data, area);
    }

    private void AllocatePixels()
    {
        pixels = new int[GetDpiX() * GetDpiY()];
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RenderOptions6 GetRegion()
    {
        return null;
    }

    public void Draw(Rectangle area, IRegionFiller target)
    {
        // Scratch array sized to the whole area, filled through this buffer's FillRegion before
        // target receives it.
        int[] array = new int[area.Width * area.Height];
        Rectangle rectangle = GetBounds();
        FillRegion(area, array, new Point(rectangle.Left, rectangle.Top), new Point(rectangle.Right, rectangle.Bottom));
        target.FillRegion(area, array, new Point(area.Left, area.Top), new Point(area.Right, area.Bottom));
    }
}
