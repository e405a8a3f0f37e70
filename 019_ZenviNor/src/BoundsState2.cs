/*
 * Holds a rectangle, an index array and two points, all set together by FillRegion. The setters
 * are private, so FillRegion is the only way to change them, and GetIndices returns the stored
 * array itself.
 */
using ZenviNor;

[StringValueAttribute]
internal sealed class BoundsState2 : IRegionFiller
{
    private int[] indices;

    private Rectangle bounds;

    private Point origin;

    private Point extent;

    public int[] GetIndices()
    {
        return indices;
    }

    private void SetIndices(int[] a)
    {
        indices = a;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle a)
    {
        bounds = a;
    }

    public Point GetOrigin()
    {
        return origin;
    }

    private void SetOrigin(Point a)
    {
        origin = a;
    }

    public Point GetExtent()
    {
        return extent;
    }

    private void SetExtent(Point a)
    {
        extent = a;
    }

    /// <summary>
    /// Parameter order differs from field order: a is the bounds, b the indices, c the origin, g
    /// the extent.
    /// </summary>
    public void FillRegion(Rectangle a, int[] b, Point c, Point g)
    {
        SetIndices(b);
        SetBounds(a);
        SetOrigin(c);
        SetExtent(g);
    }
}
