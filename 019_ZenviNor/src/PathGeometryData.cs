/// <summary>Bounds and point lists of a path shape.</summary>
internal sealed class PathGeometryData : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    /// <summary>
    /// Each inner array holds one path's points. GetPaths returns the stored array itself, so a
    /// caller's changes show here.
    /// </summary>
    private ZenviNor.Point[][] paths;

    public ZenviNor.Rectangle GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        this.bounds = value;
    }

    public ZenviNor.Point[][] GetPaths()
    {
        return this.paths;
    }

    public void SetPaths(ZenviNor.Point[][] value)
    {
        this.paths = value;
    }
}
