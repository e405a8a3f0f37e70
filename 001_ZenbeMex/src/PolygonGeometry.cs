/*
 * Holds a polygon's vertices, taken from dvsi().daza() each time UpdateFromSource runs, and
 * records whether they all coincide. IsEnabled returns that flag, IsReady always returns false,
 * and CreateContext builds a PathGroup from the current vertices. GetVertices returns null until
 * the first update.
 */
using System.Drawing;

internal sealed class PolygonGeometry : ProviderBase
{
    private PointF[] vertices;
    private bool isCollapsed;

    public PolygonGeometry()
    {
    }

    protected override void UpdateFromSource()
    {
        this.SetVertices(this.dvsi().daza());
        this.isCollapsed = AllCoincide(this.GetVertices());
    }

    /// <summary>
    /// Fewer than two points, including an empty array, count as coinciding. Otherwise every point
    /// is tested against the first with MathUtil.adye.
    /// </summary>
    private static bool AllCoincide(PointF[] points)
    {
        if (points.Length < 2)
        {
            return true;
        }
        PointF first = points[0];
        foreach (PointF point in points)
        {
            if (!MathUtil.adye(first, point))
            {
                return false;
            }
        }
        return true;
    }

    public override PathGroup CreateContext()
    {
        return BoundsProvider.bqpa(this.GetVertices(), false);
    }

    public override bool IsEnabled()
    {
        return this.isCollapsed;
    }

    public override bool IsReady()
    {
        return false;
    }

    public PointF[] GetVertices()
    {
        return this.vertices;
    }

    private void SetVertices(PointF[] points)
    {
        this.vertices = points;
    }
}
