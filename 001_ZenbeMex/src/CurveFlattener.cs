/*
 * Collects the points that GeometryHelper3 returns for one fixed line against the segments of a
 * path. Flatten creates a fresh instance for each call and passes every figure of the path,
 * together with that instance, to CollinearityFilter.Attach. It then returns the list that the two
 * Contains overrides have filled. Those overrides add the results for four-point curve segments
 * and for straight segments.
 */
using System;
using System.Drawing;

internal sealed class CurveFlattener : HitTestShape
{
    private CurveFlattener(PointF lineStart, PointF lineEnd)
    {
        this.lineStart = lineStart;
        this.lineEnd = lineEnd;
        this.points = new PointList2(3);
    }

    public static PointList2 Flatten(PathData path, PointF lineStart, PointF lineEnd)
    {
        CurveFlattener flattener = new CurveFlattener(lineStart, lineEnd);
        for (int i = 0; i < path.GetCount(); i++)
        {
            CollinearityFilter.Attach(path.GetFigures()[i], flattener);
        }
        return flattener.points;
    }

    public override bool Contains(PointF start, PointF control1, PointF control2, PointF end)
    {
        PointList2 intersections = GeometryHelper3.IntersectCurve(start, control1, control2, end, this.lineStart, this.lineEnd);
        for (int i = 0; i < intersections.Count(); i++)
        {
            this.points.Add(intersections[i]);
        }
        return true;
    }

    public override bool Contains(PointF start, PointF end)
    {
        PointF pointF = GeometryHelper3.IntersectLine(start, end, this.lineStart, this.lineEnd);
        // PointF.IsEmpty is true only for (0, 0), so a line result that lands exactly on the
        // origin is not added.
        if (!pointF.IsEmpty)
        {
            this.points.Add(pointF);
        }
        return true;
    }

    private readonly PointList2 points;

    private readonly PointF lineStart;

    private readonly PointF lineEnd;
}
