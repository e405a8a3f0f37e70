/*
 * Path source that takes its points from aghx, choosing between two point sets by a flag fixed at
 * construction, and builds one PathFigure from them. When the path has area, the figure starts at
 * the given origin, ahead of the stored points.
 */
using System.Drawing;

internal sealed class PathGeometry2 : PointPathBase
{
    public PathGeometry2(bool useSecondaryPoints, bool hasArea) : base()
    {
        this.useSecondaryPoints = useSecondaryPoints;
        this.hasArea = hasArea;
    }
    protected override void RebuildPath()
    {
        aghx().clyh();
        SetPoints(useSecondaryPoints ? aghx().clym() : aghx().clyl());
    }
    protected override PathFigure BuildPath(PointF origin)
    {
        PathFigure figure = new PathFigure(GetPoints().Length / 3);
        // The origin is put in front only for paths with area; otherwise the stored array is
        // passed on as is.
        PointF[] points = HasArea() ? PointPathBase.Prepend(GetPoints(), origin) : GetPoints();
        figure.eqjs(points);
        return figure;
    }

    public PointF[] GetPoints()
    {
        return points;
    }
    private void SetPoints(PointF[] value)
    {
        points = value;
    }
    public override bool HasArea()
    {
        return hasArea;
    }
    public override bool IsClosed()
    {
        return GetPoints().Length == 0;
    }

    private PointF[] points;
    private readonly bool hasArea;
    private readonly bool useSecondaryPoints;
}
