/// <summary>
/// Holds a bounding rectangle and polygons, each an array of points, with getters and setters that
/// store the values as given.
/// </summary>
internal sealed class ShapeRegion : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private ZenviNor.Point[][] polygons;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public ZenviNor.Point[][] GetPolygons()
    {
        return polygons;
    }

    public void SetPolygons(ZenviNor.Point[][] value)
    {
        polygons = value;
    }
}
