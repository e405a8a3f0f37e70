/// <summary>
/// Subtracts one axis-aligned rectangle from another and returns the remainder as up to four
/// rectangles: a band above and a band below the cut, plus one piece on each side between them.
/// SplitAround intersects the cut's top and bottom edges with the outer edges, then builds each
/// piece as the bounds of four points, dropping degenerate pieces.
/// </summary>
internal static class RectangleGeometry
{
    internal static System.Drawing.RectangleF[] Subtract(System.Drawing.RectangleF source, System.Drawing.RectangleF cut)
    {
        // null means nothing was subtracted: either rectangle is thinner than 0.0001, or the two
        // do not overlap. RectangleF.IntersectsWith uses strict comparisons, so rectangles that
        // only touch count as not overlapping.
        if (IsDegenerate(source) || IsDegenerate(cut))
        {
            return null;
        }
        if (!source.IntersectsWith(cut))
        {
            return null;
        }
        // An empty array, unlike null, means the cut covers the whole source.
        if (cut.Contains(source))
        {
            return new System.Drawing.RectangleF[0];
        }
        if (source.Contains(cut))
        {
            return SplitAround(source, cut);
        }
        // A cut that sticks out is clipped to the source first, so SplitAround always gets an
        // inner rectangle that lies inside the outer one.
        return SplitAround(source, System.Drawing.RectangleF.Intersect(source, cut));
    }
    /// <summary>
    /// Negative sizes also count as degenerate.
    /// </summary>
    private static bool IsDegenerate(System.Drawing.RectangleF rect)
    {
        return rect.Height < 0.0001f || rect.Width < 0.0001f;
    }
    private static System.Drawing.RectangleF[] SplitAround(System.Drawing.RectangleF outer, System.Drawing.RectangleF inner)
    {
        System.Collections.Generic.List<System.Drawing.RectangleF> pieces = new System.Collections.Generic.List<System.Drawing.RectangleF>();
        System.Collections.Generic.IList<RectEdge> innerEdges = Edges(inner);
        System.Collections.Generic.IList<RectEdge> outerEdges = Edges(outer);
        RectEdge innerTop = TopEdge(innerEdges);
        RectEdge innerBottom = BottomEdge(innerEdges);
        System.Collections.Generic.List<System.Drawing.PointF> topPoints = new System.Collections.Generic.List<System.Drawing.PointF>();
        System.Collections.Generic.List<System.Drawing.PointF> bottomPoints = new System.Collections.Generic.List<System.Drawing.PointF>();
        // For each outer edge, the first point that bvol returns for the inner top edge, and the
        // first for the inner bottom edge, is collected unless bvom rules that edge out; the
        // indexing below expects two points in each list.
        foreach (RectEdge edge in outerEdges)
        {
            if (innerTop.bvom(edge) == false)
            {
                System.Drawing.PointF[] topHits = innerTop.bvol(edge);
                if (topHits.Length != 0)
                {
                    topPoints.Add(topHits[0]);
                }
            }
            if (innerBottom.bvom(edge) == false)
            {
                System.Drawing.PointF[] bottomHits = innerBottom.bvol(edge);
                if (bottomHits.Length != 0)
                {
                    bottomPoints.Add(bottomHits[0]);
                }
            }
        }
        {
            RectEdge outerTop = TopEdge(outerEdges);
            RectEdge outerBottom = BottomEdge(outerEdges);
            // The top band is skipped when an end of the outer top edge is a corner of the inner
            // rectangle; the bottom band follows the same rule.
            if (IsCorner(inner, outerTop.bvom()) == false && IsCorner(inner, outerTop.bvon()) == false)
            {
                System.Drawing.RectangleF topPiece = BoundsOf(topPoints[0], topPoints[1], outerTop.bvom(), outerTop.bvon());
                if (IsDegenerate(topPiece) == false)
                {
                    pieces.Add(topPiece);
                }
            }
            if (IsCorner(inner, outerBottom.bvom()) == false && IsCorner(inner, outerBottom.bvon()) == false)
            {
                System.Drawing.RectangleF bottomPiece = BoundsOf(bottomPoints[0], bottomPoints[1], outerBottom.bvom(), outerBottom.bvon());
                if (IsDegenerate(bottomPiece) == false)
                {
                    pieces.Add(bottomPiece);
                }
            }
            // Each side piece pairs the i-th top and bottom hits with the nearer inner top and
            // bottom endpoints, so it spans the gap between one outer side and the cut.
            System.Drawing.RectangleF firstSide = BoundsOf(topPoints[0], bottomPoints[0], Nearer(topPoints[0], innerTop.bvom(), innerTop.bvon()), Nearer(bottomPoints[0], innerBottom.bvom(), innerBottom.bvon()));
            if (IsDegenerate(firstSide) == false)
            {
                pieces.Add(firstSide);
            }
            System.Drawing.RectangleF secondSide = BoundsOf(topPoints[1], bottomPoints[1], Nearer(topPoints[1], innerTop.bvom(), innerTop.bvon()), Nearer(bottomPoints[1], innerBottom.bvom(), innerBottom.bvon()));
            if (IsDegenerate(secondSide) == false)
            {
                pieces.Add(secondSide);
            }
        {
            System.Drawing.RectangleF[] result = new System.Drawing.RectangleF[pieces.Count];
            for (int i = 0; i < pieces.Count; i++)
            {
                result[i] = pieces[i];
            }
            return result;
        }
        }
    }
    /// <summary>
    /// Among the edges for which bvol() is true, picks the one whose bvom() point has the smallest
    /// Y, starting from the first edge; BottomEdge mirrors this with the largest Y.
    /// </summary>
    private static RectEdge TopEdge(System.Collections.Generic.IList<RectEdge> edges)
    {
        RectEdge top = edges[0];
        foreach (RectEdge edge in edges)
        {
            if (edge.bvol())
            {
                if (edge.bvom().Y < top.bvom().Y)
                {
                    top = edge;
                }
            }
        }
        return top;
    }
    private static RectEdge BottomEdge(System.Collections.Generic.IList<RectEdge> edges)
    {
        RectEdge bottom = edges[0];
        foreach (RectEdge edge in edges)
        {
            if (edge.bvol())
            {
                if (edge.bvom().Y > bottom.bvom().Y)
                {
                    bottom = edge;
                }
            }
        }
        return bottom;
    }
    /// <summary>
    /// Uses exact float equality, so a corner that is off by rounding does not count.
    /// </summary>
    private static bool IsCorner(System.Drawing.RectangleF rect, System.Drawing.PointF point)
    {
        foreach (System.Drawing.PointF corner in Corners(rect))
        {
            if (corner == point)
            {
                return true;
            }
        }
        return false;
    }
    private static System.Drawing.PointF Nearer(System.Drawing.PointF origin, System.Drawing.PointF first, System.Drawing.PointF second)
    {
        // Euclidean distance; on a tie the second point wins.
        double firstDistance = System.Math.Sqrt(System.Math.Pow((double)(origin.X - first.X), 2d) + System.Math.Pow((double)(origin.Y - first.Y), 2d));
        double secondDistance = System.Math.Sqrt(System.Math.Pow((double)(origin.X - second.X), 2d) + System.Math.Pow((double)(origin.Y - second.Y), 2d));
        if (firstDistance < secondDistance)
        {
            return first;
        }
        return second;
    }
    /// <summary>
    /// Takes X and Y from the point with the least X and from the point with the greatest X (ties
    /// broken by Y), so the four points must form a box's corners. For example, (0,3), (10,3),
    /// (0,0) and (10,0) give min (0,0), max (10,3) and a 10 by 3 rectangle at (0,0).
    /// </summary>
    private static System.Drawing.RectangleF BoundsOf(System.Drawing.PointF a, System.Drawing.PointF b, System.Drawing.PointF c, System.Drawing.PointF d)
    {
        System.Drawing.PointF[] points = new System.Drawing.PointF[]{a, b, c, d};
        System.Drawing.PointF min = MinPoint(points);
        System.Drawing.PointF max = MaxPoint(points);
        float width = max.X - min.X;
        float height = max.Y - min.Y;
        return new System.Drawing.RectangleF(min.X, min.Y, width, height);
    }
    private static System.Drawing.PointF MinPoint(System.Drawing.PointF[] points)
    {
        System.Drawing.PointF result = points[0];
        foreach (System.Drawing.PointF point in points)
        {
            // The least X wins, and when adye says the X values match, the smaller Y wins.
            if (result.X > point.X || MathUtil.adye(result.X, point.X) && result.Y > point.Y)
            {
                result = point;
            }
        }
        return result;
    }
    private static System.Drawing.PointF MaxPoint(System.Drawing.PointF[] points)
    {
        System.Drawing.PointF result = points[0];
        foreach (System.Drawing.PointF point in points)
        {
            if (result.X < point.X || MathUtil.adye(result.X, point.X) && result.Y < point.Y)
            {
                result = point;
            }
        }
        return result;
    }
    private static System.Collections.Generic.IList<System.Drawing.PointF> Corners(System.Drawing.RectangleF rect)
    {
        return new System.Collections.Generic.List<System.Drawing.PointF>(GeometryHelper2.RectangleCorners(rect));
    }
    /// <summary>
    /// Four edges join consecutive corners in the order RectangleCorners returns them, closing back
    /// at the first corner.
    /// </summary>
    private static System.Collections.Generic.IList<RectEdge> Edges(System.Drawing.RectangleF rect)
    {
        System.Collections.Generic.IList<System.Drawing.PointF> corners = Corners(rect);
        return new System.Collections.Generic.List<RectEdge>(){new RectEdge(corners[0], corners[1]), new RectEdge(corners[1], corners[2]), new RectEdge(corners[2], corners[3]), new RectEdge(corners[3], corners[0])};
    }
}
