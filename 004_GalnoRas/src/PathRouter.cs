/*
 * Builds the outline of a path stroked with a pen of a given width, acting as a visitor that the
 * path's Paint drives. For each figure, the visitor offsets every segment's points by half the
 * width to both sides, joining neighbouring directions at their mitre points. The offsets go into
 * two parallel figures. A closed source yields two closed rings. An open source yields a single
 * closed outline that runs out along one side and back along the other.
 */
using System;
using System.Drawing;

/// <exclude />
internal sealed class PathRouter : IAnnotationSink
{
    private readonly float _width;
    private readonly PathBuilder _result;
    private PathFigure _leftFigure;
    private PathFigure _rightFigure;
    private PathFigure _sourceFigure;

    private PathRouter(float width)
    {
        _width = width;
        _result = new PathBuilder();
    }

    /// <summary>
    /// Builds the outline of the path for the width of the pen.
    /// </summary>
    public static PathBuilder BuildOffsetPath(PathBuilder path, Pen2 pen)
    {
        // Without a pen the input path is returned unchanged, not a copy.
        if (pen == null)
            return path;

        PathRouter router = new PathRouter(pen.Width());
        path.Paint(router);
        return router._result;
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
        // Segment visits read _sourceFigure and the two output figures, so this visit must run for
        // each figure before its segments are visited.
        _sourceFigure = figure;
        _leftFigure = new PathFigure();
        _rightFigure = new PathFigure();
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        // A closed figure's sides are two separate loops, so each side is closed and added as its
        // own figure.
        if (figure.IsClosed())
        {
            _leftFigure.SetClosed(true);
            _rightFigure.SetClosed(true);
            _result.Segments().Add(_leftFigure);
            _result.Segments().Add(_rightFigure);
            return;
        }

        // For an open figure, the second side was collected in reverse order, so appending it to
        // the first side traces a single closed outline around the stroke.
        _leftFigure.Append(_rightFigure);
        _leftFigure.SetClosed(true);
        _result.Segments().Add(_leftFigure);
    }

    void IAnnotationSink.Visit(PointPath line)
    {
        PointF previous = GetPreviousPoint(line);
        PointF next = GetNextPoint(line);
        PointF[] left, right;
        OffsetPoints(line.GetPoints(), previous, next, out left, out right);
        AddSegments(new PointPath(left, false), new PointPath(right, false));
    }

    void IAnnotationSink.Visit(BezierSegment curve)
    {
        PointF previous = GetPreviousPoint(curve);
        PointF next = GetNextPoint(curve);
        PointFList points = new PointFList();
        points.Add(curve.StartPoint2());
        points.Add(curve.Control1());
        points.Add(curve.Control2());
        points.Add(curve.EndPoint2());
        PointF[] left, right;
        OffsetPoints(points, previous, next, out left, out right);
        AddSegments(new BezierSegment(left), new BezierSegment(right));
    }

    private void AddSegments(DrawingElement left, DrawingElement right)
    {
        _leftFigure.GetSegments().Add(left);

        // Closed figures keep both sides in source order. Open figures prepend each second-side
        // segment so that this side ends up running from the last segment back to the first.
        if (_sourceFigure.IsClosed())
        {
            _rightFigure.GetSegments().Add(right);
            return;
        }

        _rightFigure.GetSegments().Insert(0, right);
    }

    private void OffsetPoints(PointFList points, PointF previous, PointF next, out PointF[] left, out PointF[] right)
    {
        left = new PointF[points.GetCount()];
        right = new PointF[points.GetCount()];
        PointF prior = previous;
        for (int i = 0; i < points.GetCount(); i++)
        {
            PointF current = points[i];
            // The last point's following neighbour is the next segment's start, and the first
            // point's prior is the previous segment's end. This lets corners at segment joins see
            // the neighbouring direction.
            PointF following = i < points.GetCount() - 1 ? points[i + 1] : next;
            PointF[] offsets = OffsetCorner(prior, current, following, _width);
            left[i] = offsets[0];
            // For open figures, the second-side points are stored in reverse, which matches the
            // reversed segment order built in AddSegments.
            int index = _sourceFigure.IsClosed() ? i : right.Length - i - 1;
            right[index] = offsets[1];
            prior = current;
        }
    }

    private PointF GetPreviousPoint(DrawingElement element)
    {
        // IndexOf finds the element's position in the source figure, so the previous point is the
        // end of the segment before it.
        int index = _sourceFigure.GetSegments().IndexOf(element) - 1;
        if (index >= 0)
            return _sourceFigure.GetSegments()[index].EndPoint();

        // The first segment of a closed figure wraps around to the last segment's end. In an open
        // figure it returns its own start, which makes OffsetCorner treat the point as an end cap.
        if (_sourceFigure.IsClosed())
            return _sourceFigure.GetSegments()[_sourceFigure.GetSegments().Count - 1].EndPoint();

        return element.StartPoint();
    }

    private PointF GetNextPoint(DrawingElement element)
    {
        int index = _sourceFigure.GetSegments().IndexOf(element) + 1;
        if (index < _sourceFigure.GetSegments().Count)
            return _sourceFigure.GetSegments()[index].StartPoint();

        // Mirrors GetPreviousPoint: a closed figure wraps to the first segment's start, and an
        // open figure returns the element's own end.
        if (_sourceFigure.IsClosed())
            return _sourceFigure.GetSegments()[0].StartPoint();

        return element.EndPoint();
    }

    private static PointF[] OffsetCorner(PointF previous, PointF current, PointF next, float width)
    {
        float half = width / 2f;
        PointF[] first = OffsetLine(previous, current, half);
        PointF[] second = OffsetLine(current, next, half);
        PointF[] firstOpposite = OffsetLine(previous, current, -half);
        PointF[] secondOpposite = OffsetLine(current, next, -half);
        PointF left, right;
        // When a neighbour coincides with the current point, there is no incoming or outgoing
        // direction, so only the other line's offset endpoint is used. Otherwise each side takes
        // the intersection of the two offset lines, which is a mitre join.
        if (previous == current)
        {
            left = second[0];
            right = secondOpposite[0];
        }
        else if (current == next)
        {
            left = first[1];
            right = firstOpposite[1];
        }
        else
        {
            left = IntersectLines(first[0], first[1], second[0], second[1]);
            right = IntersectLines(firstOpposite[0], firstOpposite[1], secondOpposite[0], secondOpposite[1]);
        }
        return new PointF[] { left, right };
    }

    public static PointF[] OffsetLine(PointF start, PointF end, float distance)
    {
        // The angle points from end to start, and (sin, -cos) scaled by distance is perpendicular
        // to the line. Example: start (0,0), end (10,0) gives angle pi, so dx=0 and dy=distance.
        // With distance 1 the result is (0,1) and (10,1), and a negative distance shifts to the
        // other side.
        double angle = Math.Atan2(start.Y - end.Y, start.X - end.X);
        float dx = distance * (float)Math.Sin(angle);
        float dy = -distance * (float)Math.Cos(angle);
        return new PointF[] { new PointF(start.X + dx, start.Y + dy), new PointF(end.X + dx, end.Y + dy) };
    }

    public static PointF IntersectLines(PointF start1, PointF end1, PointF start2, PointF end2)
    {
        // Each line is put in the form a*x + b*y = c and solved by Cramer's rule. Example:
        // (0,1)-(10,1) and (9,0)-(9,10) give a1=0, b1=-10, c1=-10, a2=10, b2=0, c2=90 and
        // determinant 100, so the intersection is (9,1).
        float a1 = end1.Y - start1.Y;
        float b1 = start1.X - end1.X;
        float c1 = a1 * start1.X + b1 * start1.Y;
        float a2 = end2.Y - start2.Y;
        float b2 = start2.X - end2.X;
        float c2 = a2 * start2.X + b2 * start2.Y;
        float determinant = a1 * b2 - a2 * b1;
        // Parallel lines, where the determinant is zero within FloatComparer's tolerance, have no
        // single intersection, so the first line's end is used.
        if (FloatComparer.IsZero(determinant))
            return end1;

        float x = (b2 * c1 - b1 * c2) / determinant;
        float y = (a1 * c2 - a2 * c1) / determinant;
        // The allowed area is the bounding box of all four points grown by 1 and then by half its
        // size on each side. For the example above, x and y may lie from -7 to 17. An intersection
        // outside that area, as at very sharp angles, falls back to end1.
        float minX = FloatComparer.Min(new float[] { start1.X, end1.X, start2.X, end2.X }) - 1f;
        float maxX = FloatComparer.Max(new float[] { start1.X, end1.X, start2.X, end2.X }) + 1f;
        float minY = FloatComparer.Min(new float[] { start1.Y, end1.Y, start2.Y, end2.Y }) - 1f;
        float maxY = FloatComparer.Max(new float[] { start1.Y, end1.Y, start2.Y, end2.Y }) + 1f;
        float marginX = (maxX - minX) / 2f;
        float marginY = (maxY - minY) / 2f;
        if (x < minX - marginX || x > maxX + marginX || y < minY - marginY || y > maxY + marginY)
            return end1;

        return new PointF(x, y);
    }
}
