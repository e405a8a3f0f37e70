/*
 * Subtracts one rectangle from another and returns the remainder as axis-aligned rectangles.
 * Subtract returns null when either input has a side under 0.0001 or the two do not intersect. It
 * returns an empty array when the hole covers the source, and otherwise clips the hole to the
 * source. SubtractContained then builds up to four pieces: a strip above the hole, a strip below
 * it, and one piece on each side. BoundingRect forms each piece from four points, and degenerate
 * pieces are dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal static class RectangleSubtractor
{
    internal static System.Drawing.RectangleF[] Subtract(System.Drawing.RectangleF source, System.Drawing.RectangleF hole)
    {
        if (IsDegenerate(source) || IsDegenerate(hole))
        {
            return null;
        }

        if (!source.IntersectsWith(hole))
        {
            return null;
        }

        // An empty array means nothing is left, which callers can tell apart from the null
        // returned above when there was nothing to subtract.
        if (hole.Contains(source))
        {
            return new System.Drawing.RectangleF[0];
        }

        if (source.Contains(hole))
        {
            return SubtractContained(source, hole);
        }

        // A hole that sticks out of the source is first cut to the part inside it, so
        // SubtractContained always gets a hole inside the source.
        return SubtractContained(source, System.Drawing.RectangleF.Intersect(source, hole));
    }

    private static bool IsDegenerate(System.Drawing.RectangleF rect)
    {
        return rect.Height < 0.0001f || rect.Width < 0.0001f;
    }

    private static System.Drawing.RectangleF[] SubtractContained(System.Drawing.RectangleF source, System.Drawing.RectangleF hole)
    {
        System.Collections.Generic.List<System.Drawing.RectangleF> result = new System.Collections.Generic.List<System.Drawing.RectangleF>();
        System.Collections.Generic.IList<LineSegment> holeEdges = GetEdges(hole);
        System.Collections.Generic.IList<LineSegment> sourceEdges = GetEdges(source);
        LineSegment holeTop = FindTopEdge(holeEdges);
        LineSegment holeBottom = FindBottomEdge(holeEdges);
        System.Collections.Generic.List<System.Drawing.PointF> topPoints = new System.Collections.Generic.List<System.Drawing.PointF>();
        System.Collections.Generic.List<System.Drawing.PointF> bottomPoints = new System.Collections.Generic.List<System.Drawing.PointF>();
        // Both point lists come from this single pass over the source edges, so index 0 in
        // topPoints and index 0 in bottomPoints come from the same side. The code below reads
        // indices 0 and 1 of each list, so it needs two hits in each.
        foreach (LineSegment edge in sourceEdges)
        {
            if (!holeTop.Intersects(edge))
            {
                System.Drawing.PointF[] topHits = holeTop.Intersect(edge);
                if (topHits.Length != 0)
                {
                    topPoints.Add(topHits[0]);
                }
            }

            if (!holeBottom.Intersects(edge))
            {
                System.Drawing.PointF[] bottomHits = holeBottom.Intersect(edge);
                if (bottomHits.Length != 0)
                {
                    bottomPoints.Add(bottomHits[0]);
                }
            }
        }

        LineSegment sourceTop = FindTopEdge(sourceEdges);
        LineSegment sourceBottom = FindBottomEdge(sourceEdges);
        // The strip above is built only when neither source top corner is also a hole corner. A
        // hole touching the top edge between the corners still builds one, but with zero height,
        // which IsDegenerate then drops.
        if (!IsCorner(hole, sourceTop.Start()) && !IsCorner(hole, sourceTop.End()))
        {
            System.Drawing.RectangleF above = BoundingRect(topPoints[0], topPoints[1], sourceTop.Start(), sourceTop.End());
            if (!IsDegenerate(above))
            {
                result.Add(above);
            }
        }

        if (!IsCorner(hole, sourceBottom.Start()) && !IsCorner(hole, sourceBottom.End()))
        {
            System.Drawing.RectangleF below = BoundingRect(bottomPoints[0], bottomPoints[1], sourceBottom.Start(), sourceBottom.End());
            if (!IsDegenerate(below))
            {
                result.Add(below);
            }
        }

        // Example: source (0,0,10,10) and hole (2,3,4,4). If the hits are at x = 0 and x = 10, the
        // strips are (0,0,10,3) above and (0,7,10,3) below. The side pieces are (0,3,2,4) and
        // (6,3,4,4). The pieces total 84, which is 100 minus the hole's 16.
        System.Drawing.RectangleF firstSide = BoundingRect(topPoints[0], bottomPoints[0], Nearest(topPoints[0], holeTop.Start(), holeTop.End()), Nearest(bottomPoints[0], holeBottom.Start(), holeBottom.End()));
        if (!IsDegenerate(firstSide))
        {
            result.Add(firstSide);
        }

        System.Drawing.RectangleF secondSide = BoundingRect(topPoints[1], bottomPoints[1], Nearest(topPoints[1], holeTop.Start(), holeTop.End()), Nearest(bottomPoints[1], holeBottom.Start(), holeBottom.End()));
        if (!IsDegenerate(secondSide))
        {
            result.Add(secondSide);
        }

        System.Drawing.RectangleF[] rectangles = new System.Drawing.RectangleF[result.Count];
        for (int i = 0; i < result.Count; i++)
        {
            rectangles[i] = result[i];
        }

        return rectangles;
    }

    private static LineSegment FindTopEdge(System.Collections.Generic.IList<LineSegment> edges)
    {
        // The seed is edges[0] whether or not it is horizontal. Only horizontal edges with a
        // smaller start Y replace it.
        LineSegment top = edges[0];
        foreach (LineSegment edge in edges)
        {
            if (edge.IsHorizontal())
            {
                if (edge.Start().Y < top.Start().Y)
                {
                    top = edge;
                }
            }
        }

        return top;
    }

    private static LineSegment FindBottomEdge(System.Collections.Generic.IList<LineSegment> edges)
    {
        LineSegment bottom = edges[0];
        foreach (LineSegment edge in edges)
        {
            if (edge.IsHorizontal())
            {
                if (edge.Start().Y > bottom.Start().Y)
                {
                    bottom = edge;
                }
            }
        }

        return bottom;
    }

    private static bool IsCorner(System.Drawing.RectangleF rect, System.Drawing.PointF point)
    {
        foreach (System.Drawing.PointF corner in GetCorners(rect))
        {
            // Exact PointF equality with no tolerance, so a corner that differs only by float
            // rounding does not match.
            if (corner == point)
            {
                return true;
            }
        }

        return false;
    }

    private static System.Drawing.PointF Nearest(System.Drawing.PointF origin, System.Drawing.PointF first, System.Drawing.PointF second)
    {
        double firstDistance = System.Math.Sqrt(System.Math.Pow((double)(origin.X - first.X), 2d) + System.Math.Pow((double)(origin.Y - first.Y), 2d));
        double secondDistance = System.Math.Sqrt(System.Math.Pow((double)(origin.X - second.X), 2d) + System.Math.Pow((double)(origin.Y - second.Y), 2d));
        // A tie returns the second point.
        if (firstDistance < secondDistance)
        {
            return first;
        }

        return second;
    }

    /// <summary>
    /// MinPoint and MaxPoint order points by X and then by Y. The result spans the points when they
    /// are corners of an axis-aligned box, as they are here: (0,0), (10,0), (0,3) and (10,3) give
    /// min (0,0) and max (10,3), so the box is (0,0,10,3).
    /// </summary>
    private static System.Drawing.RectangleF BoundingRect(System.Drawing.PointF a, System.Drawing.PointF b, System.Drawing.PointF c, System.Drawing.PointF d)
    {
        System.Drawing.PointF[] points = new System.Drawing.PointF[] { a, b, c, d };
        System.Drawing.PointF min = MinPoint(points);
        System.Drawing.PointF max = MaxPoint(points);
        float width = max.X - min.X;
        float height = max.Y - min.Y;
        return new System.Drawing.RectangleF(min.X, min.Y, width, height);
    }

    private static System.Drawing.PointF MinPoint(System.Drawing.PointF[] points)
    {
        System.Drawing.PointF min = points[0];
        foreach (System.Drawing.PointF point in points)
        {
            if (min.X > point.X || MathUtil.AreEqual(min.X, point.X) && min.Y > point.Y)
            {
                min = point;
            }
        }

        return min;
    }

    private static System.Drawing.PointF MaxPoint(System.Drawing.PointF[] points)
    {
        System.Drawing.PointF max = points[0];
        foreach (System.Drawing.PointF point in points)
        {
            if (max.X < point.X || MathUtil.AreEqual(max.X, point.X) && max.Y < point.Y)
            {
                max = point;
            }
        }

        return max;
    }

    private static System.Collections.Generic.IList<System.Drawing.PointF> GetCorners(System.Drawing.RectangleF rect)
    {
        return new System.Collections.Generic.List<System.Drawing.PointF>(GeometryHelper3.GetCorners(rect));
    }

    private static System.Collections.Generic.IList<LineSegment> GetEdges(System.Drawing.RectangleF rect)
    {
        System.Collections.Generic.IList<System.Drawing.PointF> corners = GetCorners(rect);
        // Joins consecutive corners and closes the ring from corner 3 back to corner 0.
        return new System.Collections.Generic.List<LineSegment>() { new LineSegment(corners[0], corners[1]), new LineSegment(corners[1], corners[2]), new LineSegment(corners[2], corners[3]), new LineSegment(corners[3], corners[0]) };
    }
}
