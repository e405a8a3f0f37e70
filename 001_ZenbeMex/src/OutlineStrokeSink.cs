/*
 * Turns a path into the outline of its stroke by offsetting every point half the pen width to each
 * side. With no pen, the input path is returned unchanged. CanAccept resets the per-figure state,
 * and CanHandle and CanProcess offset each segment. CanDecline then closes the outer and inner
 * edges and adds them to the outline. The figure fields carry state between these calls, so each
 * sink builds one outline.
 */
using System;
using System.Drawing;

internal sealed class OutlineStrokeSink : IAcceptanceRule
{
    private readonly float width;

    private readonly PathData outline;

    /// <summary>
    /// Built per figure: outerFigure holds the positive-offset edge, innerFigure the negative edge,
    /// and currentFigure is the source figure whose segments supply neighbor points.
    /// </summary>
    private PathFigure outerFigure;

    private PathFigure innerFigure;

    private PathFigure currentFigure;

    private OutlineStrokeSink(float width)
    {
        this.width = width;
        outline = new PathData();
    }

    public static PathData BuildOutline(PathData path, NodeWriter2 pen)
    {
        if (pen == null)
        {
            return path;
        }
        OutlineStrokeSink outlineSink = new OutlineStrokeSink(pen.ceea());
        path.aegy(outlineSink);
        return outlineSink.outline;
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        currentFigure = figure;
        outerFigure = new PathFigure();
        innerFigure = new PathFigure();
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        // With copl set, the two edges become two separate closed figures. Otherwise the inner
        // edge, already built in reverse, is appended to the outer one, so a single closed loop
        // runs out along one side and back along the other.
        if (figure.copl())
        {
            outerFigure.coph(closed: true);
            innerFigure.coph(closed: true);
            outline.aeha().Add(outerFigure);
            outline.aeha().Add(innerFigure);
        }
        else
        {
            outerFigure.copg(innerFigure);
            outerFigure.coph(closed: true);
            outline.aeha().Add(outerFigure);
        }
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 arc)
    {
        PointF pointF = GetPreviousPoint(arc);
        PointF pointF2 = GetNextPoint(arc);
        OffsetPolyline(arc.dwdj(), pointF, pointF2, out var outerPoints, out var innerPoints);
        PathShape3 outerArc = new PathShape3(outerPoints, false);
        PathShape3 innerArc = new PathShape3(innerPoints, false);
        AddSegments(outerArc, innerArc);
        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 line)
    {
        // The four points of the Bezier segment are offset as a polyline, so each offset segment
        // keeps four points.
        PointList2 points = new PointList2();
        points.Add(line.eetv());
        points.Add(line.eetx());
        points.Add(line.eetz());
        points.Add(line.eeua());
        PointF outerPoints = GetPreviousPoint(line);
        PointF innerPoints = GetNextPoint(line);
        OffsetPolyline(points, outerPoints, innerPoints, out var outerPoints2, out var innerPoints2);
        BezierSegment2 outerSegment = new BezierSegment2(outerPoints2);
        BezierSegment2 innerSegment = new BezierSegment2(innerPoints2);
        AddSegments(outerSegment, innerSegment);
        return true;
    }

    private void AddSegments(Geometry line, Geometry subLine)
    {
        outerFigure.copk().Add(line);
        // For figures without copl, the inner segment goes to the front, matching the reversed
        // inner points, so the inner edge reads back to front.
        if (currentFigure.copl())
        {
            innerFigure.copk().Add(subLine);
        }
        else
        {
            innerFigure.copk().Insert(0, subLine);
        }
    }

    private void OffsetPolyline(PointList2 polyline, PointF p0, PointF p1, out PointF[] outerPoints, out PointF[] innerPoints)
    {
        outerPoints = new PointF[polyline.Count()];
        innerPoints = new PointF[polyline.Count()];
        PointF currPoint = p0;
        for (int i = 0; i < polyline.Count(); i++)
        {
            PointF left = polyline[i];
            PointF right = ((i < polyline.Count() - 1) ? polyline[i + 1] : p1);
            PointF[] array = OffsetCorner(currPoint, left, right, width);
            outerPoints[i] = array[0];
            // Inner points fill from the end for figures without copl, reversing their order.
            int num = (currentFigure.copl() ? i : (innerPoints.Length - i - 1));
            innerPoints[num] = array[1];
            currPoint = left;
        }
    }

    private PointF GetPreviousPoint(Geometry line)
    {
        int num = currentFigure.copk().IndexOf(line) - 1;
        if (num >= 0)
        {
            return currentFigure.copk()[num].GetCenter();
        }
        // For the first segment, a figure with copl wraps around to the last segment; otherwise
        // the segment's own origin stands in as the previous point.
        if (currentFigure.copl())
        {
            return currentFigure.copk()[currentFigure.copk().Count - 1].GetCenter();
        }
        return line.GetOrigin();
    }

    private PointF GetNextPoint(Geometry line)
    {
        // Mirrors GetPreviousPoint: it uses the next segment's origin, wraps to the first segment
        // when copl is set, and otherwise uses this segment's GetCenter.
        int num = currentFigure.copk().IndexOf(line) + 1;
        if (num < currentFigure.copk().Count)
        {
            return currentFigure.copk()[num].GetOrigin();
        }
        if (currentFigure.copl())
        {
            return currentFigure.copk()[0].GetOrigin();
        }
        return line.GetCenter();
    }

    private static PointF[] OffsetCorner(PointF p0, PointF p1, PointF p2, float distance)
    {
        // Both segments are shifted half the width each way, and the shifted lines meet at the
        // corner points. Example: p0 (0,0), p1 (10,0), p2 (10,10) and distance 2 give the lines
        // y=1 and x=9, so item is (9,1). The lines y=-1 and x=11 give item2 (11,-1).
        float num = distance / 2f;
        PointF[] array = OffsetSegment(p0, p1, num);
        PointF[] array2 = OffsetSegment(p1, p2, num);
        PointF[] array3 = OffsetSegment(p0, p1, 0f - num);
        PointF[] array4 = OffsetSegment(p1, p2, 0f - num);
        PointF item;
        PointF item2;
        // When a neighbor coincides with the corner, that segment has no direction, so the other
        // segment's offset end point is used instead.
        if (new PointF(p0.X, p0.Y) == new PointF(p1.X, p1.Y))
        {
            item = array2[0];
            item2 = array4[0];
        }
        else if (new PointF(p1.X, p1.Y) == new PointF(p2.X, p2.Y))
        {
            item = array[1];
            item2 = array3[1];
        }
        else
        {
            item = IntersectLines(array[0], array[1], array2[0], array2[1]);
            item2 = IntersectLines(array3[0], array3[1], array4[0], array4[1]);
        }
        return new PointF[2] { item, item2 };
    }

    public static PointF[] OffsetSegment(PointF p0, PointF p1, float distance)
    {
        // The shift is the direction from p0 to p1 turned a quarter turn, times distance. From
        // (0,0) to (10,0) the angle is pi, giving a shift of (0, distance).
        double num = Math.Atan2(p0.Y - p1.Y, p0.X - p1.X);
        float num2 = distance * (float)Math.Sin(num);
        float num3 = (0f - distance) * (float)Math.Cos(num);
        return new PointF[2]
        {
            new PointF(p0.X + num2, p0.Y + num3),
            new PointF(p1.X + num2, p1.Y + num3)
        };
    }

    public static PointF IntersectLines(PointF s1, PointF e1, PointF s2, PointF e2)
    {
        // Each line is written as a*x + b*y = c and solved by Cramer's rule with determinant num7.
        // When efpi holds for num7, e1 is returned and no division takes place.
        float num = e1.Y - s1.Y;
        float num2 = s1.X - e1.X;
        float num3 = num * s1.X + num2 * s1.Y;
        float num4 = e2.Y - s2.Y;
        float num5 = s2.X - e2.X;
        float num6 = num4 * s2.X + num5 * s2.Y;
        float num7 = num * num5 - num4 * num2;
        if (MathUtil.efpi(num7))
        {
            return e1;
        }
        float x = (num5 * num3 - num2 * num6) / num7;
        float y = (num * num6 - num4 * num3) / num7;
        float num8 = MathUtil.efpg(s1.X, e1.X, s2.X, e2.X) - 1f;
        float num9 = MathUtil.efph(s1.X, e1.X, s2.X, e2.X) + 1f;
        float num10 = MathUtil.efpg(s1.Y, e1.Y, s2.Y, e2.Y) - 1f;
        float num11 = MathUtil.efph(s1.Y, e1.Y, s2.Y, e2.Y) + 1f;
        // The crossing must lie inside the box of the endpoints, widened by 1 and then by half its
        // span on each side. A crossing farther out, such as one from nearly parallel lines, also
        // yields e1.
        float num12 = (num9 - num8) / 2f;
        float num13 = (num11 - num10) / 2f;
        if (x < num8 - num12 || x > num9 + num12 || y < num10 - num13 || y > num11 + num13)
        {
            return e1;
        }
        return new PointF(x, y);
    }
}
