/// <summary>
/// Stores a rectangle and a point array. The setter keeps the given array reference, so later
/// changes to that array show through.
/// </summary>
internal sealed class RegionBounds : ImageWrapper2
{
    private ZenviNor.Rectangle bounds;

    private ZenviNor.Point[] points;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public ZenviNor.Point[] GetPoints()
    {
        return points;
    }

    public void SetPoints(ZenviNor.Point[] value)
    {
        points = value;
    }
}
