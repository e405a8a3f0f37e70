/// <summary>
/// Shape that stores a bounding rectangle and an array of points, set and read through plain
/// accessor pairs without any checks.
/// </summary>
internal sealed class Outline : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private ZenviNor.Point[] points;
    public ZenviNor.Rectangle Bounds()
    {
        return this.bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public ZenviNor.Point[] Points()
    {
        return this.points;
    }

    public void SetPoints(ZenviNor.Point[] value)
    {
        points = value;
    }
}
