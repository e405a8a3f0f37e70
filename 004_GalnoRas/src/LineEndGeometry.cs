/*
 * Moves the ends of Bezier segments and polylines by a distance tied to a line-end style.
 * GetEndSize turns the style and line width into that distance. AdjustEndpoints slides one Bezier
 * end toward its neighbouring control point. ExtendLineEnd drops polyline vertices within the
 * distance of an end and places a new end on the circle of that radius. ExtendPoint is the shared
 * step that slides a point along a direction.
 */
using System;
using System.Drawing;

static class LineEndGeometry
{
    internal static void AdjustEndpoints(BezierSegment points, float width, bool inflateStart)
    {
        // A zero or negative width leaves the segment untouched.
        if (width <= 0)
        {
            return;
        }

        PointF p1, p2;

        // The moving end is paired with its adjacent control point, which gives the direction to
        // move along.
        if (inflateStart)
        {
            p1 = points.StartPoint2();
            p2 = points.Control1();
        }
        else
        {
            p1 = points.EndPoint2();
            p2 = points.Control2();
        }

        Inflate(width, points, p1, p2, inflateStart);
    }

    /// <summary>
    /// Only the chosen end changes. For example, start (0,0), control (10,0) and width 2 give a new
    /// start of (2,0).
    /// </summary>
    private static void Inflate(float width, BezierSegment points, PointF p1, PointF p2, bool inflateStart)
    {
        points.StartPoint(inflateStart ? ExtendPoint(p1, p2, width) : points.StartPoint2());
        points.EndPoint(inflateStart ? points.EndPoint2() : ExtendPoint(p1, p2, width));
    }

    /// <summary>
    /// The step table scales the line width by size index i. Open reads its own table by both
    /// sizes, and Custom skips the step table (lineWidth 2 with customSize 3 gives 6). Unlisted
    /// styles throw.
    /// </summary>
    internal static float GetEndSize(ArrowStyle length, float lineWidth, ImageSize2 startArrow, ImageSize2 i, float customSize)
    {
        float v = lineWidth * PathTables.StepTable[(int)i];

        switch (length)
        {
            case ArrowStyle.Arrow:
                return 2.9f * v;
            case ArrowStyle.Stealth:
                return 1.8000001f * v;
            case ArrowStyle.Open:
                return lineWidth * lineArrowOpenOffsets[(int)startArrow][(int)i];
            case ArrowStyle.Custom:
                return lineWidth * customSize;
            case ArrowStyle.Diamond:
            case ArrowStyle.Oval:
                return 0.5f * v;
            default:
                throw new InvalidOperationException("Invalid line end type.");
        }
    }

    /// <summary>
    /// Moves start toward end by width. From (0,0) to (3,4) the length is 5, so width 2 gives ratio
    /// 0.4 and the point (1.2,1.6). A width above the length overshoots, a negative width moves
    /// away, and coincident points return start.
    /// </summary>
    internal static PointF ExtendPoint(PointF start, PointF end, float width)
    {
        double diffX = end.X - start.X;
        double diffY = end.Y - start.Y;
        double lineLength = Math.Sqrt(FloatComparer.Square(diffX) + FloatComparer.Square(diffY));

        double ratio = 0;
        if (lineLength != 0)
        {
            ratio = width / lineLength;
        }

        return new PointF((float)(start.X + diffX * ratio), (float)(start.Y + diffY * ratio));
    }

    /// <summary>
    /// Multipliers for Open ends, which GetEndSize reads as [startArrow][i] and then scales by the
    /// line width.
    /// </summary>
    static readonly float[][] lineArrowOpenOffsets;

    /// <summary>
    /// Returns false only when the walk runs out of vertices and the farthest distance is NaN. A
    /// NaN width, or a negative width for any style but Custom, returns true with the path
    /// unchanged.
    /// </summary>
    internal static bool ExtendLineEnd(PointPath polyline, ArrowStyle type, float width, bool atStart)
    {
        int directionIndex = PathTables.GetLastIndex(polyline, atStart);

        var endPoint = polyline.GetPoints()[directionIndex];

        if (FloatComparer.IsNaN(width))
        {
            return true;
        }

        if (width < 0 && type != ArrowStyle.Custom)
        {
            return true;
        }

        var edgeStart = endPoint;
        int addForNext = atStart ? 1 : -1;
        int edgeEndIndex = directionIndex + addForNext;
        var edgeEnd = polyline.GetPoints()[edgeEndIndex];

        // Only Custom reaches here with a negative width. ExtendPoint then moves the end away from
        // its neighbour, lengthening the line without removing vertices.
        if (width < 0)
        {
            var newEdgeStart = ExtendPoint(endPoint, edgeEnd, width);
            polyline.GetPoints().SetItem(atStart ? 0 : polyline.GetPoints().GetCount(), newEdgeStart);
            return true;
        }

        float length = 0f, lineLength = 0f;

        // Walks vertex by vertex until one lies at least width from the end point, keeping the
        // farthest distance met for the fallback below.
        while ((length = GeometryHelpers.GetDistance(endPoint, edgeEnd)) < width)
        {
            if (length > lineLength)
            {
                lineLength = length;
            }

            edgeEndIndex += addForNext;
            if (edgeEndIndex < 0 || edgeEndIndex >= polyline.GetPoints().GetCount())
            {
                if (FloatComparer.IsNaN(lineLength))
                {
                    return false;
                }

                edgeEndIndex -= addForNext;
                // When the path runs out before reaching width, the target shrinks to half the
                // farthest distance seen and the last vertex is tried again, or the walk restarts
                // from the end point if that vertex is still too close. If every vertex
                // coincides, the width becomes 0 and the loop ends.
                width = lineLength * 0.5f;
                if (length < width)
                {
                    edgeEndIndex = directionIndex + addForNext;
                    edgeStart = endPoint;
                    edgeEnd = polyline.GetPoints()[edgeEndIndex];
                }
                continue;
            }

            // The previous vertex becomes the segment start, so the circle of radius width crosses
            // edgeStart to edgeEnd.
            edgeStart = edgeEnd;
            edgeEnd = polyline.GetPoints()[edgeEndIndex];
        }

        ClearPointList(polyline, atStart, edgeEndIndex);
        // A vertex exactly width away needs no new point. A NaN intersection leaves the path as
        // trimmed.
        if (length > width)
        {
            edgeEnd = CalculateLineEdge(edgeStart, edgeEnd, width, endPoint);
            if (!float.IsNaN(edgeEnd.X) && !float.IsNaN(edgeEnd.Y))
            {
                var endIndex = atStart ? 0 : polyline.GetPoints().GetCount();
                polyline.GetPoints().SetItem(endIndex, edgeEnd);
            }
        }

        return true;
    }

    /// <summary>
    /// At the start it removes edgeEndIndex items from the front. At the end it removes every index
    /// above edgeEndIndex, so five points with index 2 lose indices 4 and 3.
    /// </summary>
    private static void ClearPointList(PointPath polyline, bool atStart, int edgeEndIndex)
    {
        if (atStart)
        {
            for (; edgeEndIndex > 0; edgeEndIndex--)
            {
                polyline.GetPoints().RemoveAt(0);
            }
            return;
        }
        var i = polyline.GetPoints().GetCount() - 1;
        for (; i > edgeEndIndex; i--)
        {
            polyline.GetPoints().RemoveAt(i);
        }
    }

    /// <summary>
    /// Intersects the line through edgeStart and edgeEnd with a circle around endPoint. With
    /// endPoint (0,0), a segment from (1,0) to (5,0) and radius 3, the values are k 0, a 1, b 0, c
    /// -9 and delta 6, giving (3,0).
    /// </summary>
    private static PointF CalculateLineEdge(PointF edgeStart, PointF edgeEnd, float radius, PointF endPoint)
    {
        double newPx, newPy;
        double pdx = endPoint.X;
        double pdy = endPoint.Y;
        double x0 = edgeStart.X;
        double y0 = edgeStart.Y;
        double x1 = edgeEnd.X;
        double y1 = edgeEnd.Y;
        double dif1 = x1 - x0;
        double dif2 = y1 - y0;
        // Axes swap for segments steeper than 45 degrees, so k stays finite and a vertical segment
        // does not divide by zero.
        var isDifference1Less = Math.Abs(dif1) < Math.Abs(dif2);

        if (isDifference1Less)
        {
            pdx = endPoint.Y;
            pdy = endPoint.X;
            x0 = edgeStart.Y;
            y0 = edgeStart.X;
            x1 = edgeEnd.Y;
            y1 = edgeEnd.X;
            dif1 = x1 - x0;
            dif2 = y1 - y0;
        }

        // Substituting y = kx + y0 - kx0 into the circle equation gives ax^2 + bx + c = 0. A
        // negative discriminant makes delta NaN.
        var radius2 = radius * radius;
        var k = dif2 / dif1;
        var m = y0 - pdy - k * x0;
        var a = k * k + 1;
        var b = (k * m - pdx) * 2;
        var c = m * m + pdx * pdx - radius2;
        var delta = Math.Sqrt(b * b - 4 * a * c);

        // The + root is kept when it lies within the segment's x range. Otherwise the - root is
        // used unchecked.
        newPx = (-b + delta) / (2 * a);
        if (!AssertCoordinate(newPx, x0, x1))
        {
            newPx = (-b - delta) / (2 * a);
        }

        newPy = k * newPx - k * x0 + y0;

        return isDifference1Less ? new PointF((float)newPy, (float)newPx) : new PointF((float)newPx, (float)newPy);
    }

    /// <summary>
    /// Inclusive range test that works whichever bound is larger.
    /// </summary>
    private static bool AssertCoordinate(double coordinate, double start, double end)
    {
        return start >= end ? coordinate <= start && coordinate >= end : coordinate >= start && coordinate <= end;
    }
}
