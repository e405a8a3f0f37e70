/*
 * Wraps an array of point arrays and returns the same reference it received.
 */
using ZenviNor;
internal sealed class PointPaths
{
    private PointF[][] paths;

    public PointPaths(PointF[][] paths)
    {
        this.paths = paths;
    }

    public PointF[][] GetPaths()
    {
        return paths;
    }
}
