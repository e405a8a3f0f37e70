/*
 * A path builder for an open polyline. OnCreated validates the parameters and caches either the
 * processed or the raw points, as the constructor flag chooses. BuildPath turns those points into
 * an unclosed figure.
 */
using System.Drawing;

internal sealed class PolylineGeometry2 : CachedPathBuilder
{
    public PolylineGeometry2(bool useRawPoints, bool isEmpty)
    {
        this.useRawPoints = useRawPoints;
        this.isEmpty = isEmpty;
    }

    protected override void OnCreated()
    {
        this.GetParameters().Validate();

        // GetPoints returns null until OnCreated has run.
        this.SetPoints(!this.useRawPoints ? this.GetParameters().GetPoints() : this.GetParameters().GetRawPoints());
    }
    protected override PathFigure BuildPath(PointF origin)
    {
        // When isEmpty is set, origin is added as the first point. For example, points (1,1),(2,2)
        // with origin (0,0) become (0,0),(1,1),(2,2).
        System.Drawing.PointF[] points = IsEmpty() ? PrependPoint(GetPoints(), origin) : GetPoints();
        return PathFigure.Create(points, false, false);
    }
    private readonly bool isEmpty;

    public override bool IsEmpty()
    {
        return this.isEmpty;
    }
    public System.Drawing.PointF[] GetPoints()
    {
        return this.points;
    }
    private void SetPoints(System.Drawing.PointF[] value)
    {
        this.points = value;
    }

    private System.Drawing.PointF[] points;
    private readonly bool useRawPoints;

    public override bool IsClosed()
    {
        return GetPoints().Length == 0;
    }
}
