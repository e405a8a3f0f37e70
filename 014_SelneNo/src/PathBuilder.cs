/*
 * Static factories that build a CompositeShape holding one ClosedShape figure, or one figure per
 * point array, from points, arcs, sectors, chords and rounded rectangles. Arc-based builders add
 * the arc segments first and then polyline children. The class also converts cardinal spline
 * points into Bezier control points and splits PointKind-tagged points into polyline and Bezier
 * runs.
 */
#pragma warning disable
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathBuilder
{
    internal static CompositeShape CreateFigurePath(PointF[] points, bool isClosed)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = ClosedShape.FromPoints(points, isClosed);
        path.AddChild(figure);
        return path;
    }

    /// <summary>
    /// An empty outer array yields a path with no figures.
    /// </summary>
    internal static CompositeShape CreateMultiFigurePath(PointF[][] figures, bool isClosed)
    {
        CompositeShape path = new CompositeShape();
        foreach (PointF[] figurePoints in figures)
        {
            ClosedShape figure = ClosedShape.FromPoints(figurePoints, isClosed);
            path.AddChild(figure);
        }
        return path;
    }

    /// <summary>
    /// The points go to FromBezierPoints, so they are read as Bezier control points rather than
    /// polyline vertices.
    /// </summary>
    internal static CompositeShape CreatePolygonPath(PointF[] points)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = ClosedShape.FromBezierPoints(points);
        path.AddChild(figure);
        return path;
    }

    internal static CompositeShape CreateArcPath(RectangleF rect, PointF startPoint, PointF endPoint)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        // This arc uses the calculator's default direction, whereas the sector and chord builders
        // ask for Clockwise.
        ArcGeometry arc = new ArcAngleCalculator().CreateArc(rect, startPoint, endPoint);
        figure.AddSegments(arc);
        return path;
    }

    internal static CompositeShape CreateAngleArcPath(RectangleF rect, float startAngle, float sweepAngle)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        ArcGeometry arc = new ArcGeometry(rect, startAngle, sweepAngle);
        figure.AddSegments(arc);
        return path;
    }

    internal static CompositeShape CreateEllipsePath(RectangleF rect)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        ArcGeometry arc = new ArcGeometry(rect);
        figure.AddSegments(arc);
        return path;
    }

    internal static CompositeShape CreateSectorPath(RectangleF rect, PointF startPoint, PointF endPoint)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        ArcGeometry arc = new ArcAngleCalculator().CreateArc(rect, startPoint, endPoint, ArcDirection.Clockwise);
        figure.AddSegments(arc);
        // Only the centre-to-start radius is added, as a two-point polyline after the arc.
        PolylineShape radii = new PolylineShape();
        radii.Points.Add(arc.GetCenter());
        radii.Points.Add(arc.GetStartPoint());
        figure.AddChild(radii);
        return path;
    }

    internal static CompositeShape CreateAngleSectorPath(RectangleF rect, float startAngle, float sweepAngle)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        ArcGeometry arc = new ArcGeometry(rect, startAngle, sweepAngle);
        figure.AddSegments(arc);
        PolylineShape radii = new PolylineShape();
        radii.Points.Add(arc.GetCenter());
        radii.Points.Add(arc.GetStartPoint());
        figure.AddChild(radii);
        return path;
    }

    internal static CompositeShape CreateChordPath(RectangleF rect, PointF startPoint, PointF endPoint)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        ArcGeometry arc = new ArcAngleCalculator().CreateArc(rect, startPoint, endPoint, ArcDirection.Clockwise);
        figure.AddSegments(arc);
        // The chord child holds a single point, the arc's start, appended after the arc.
        PolylineShape chord = new PolylineShape();
        chord.Points.Add(arc.GetStartPoint());
        figure.AddChild(chord);
        return path;
    }

    internal static CompositeShape CreateRoundedRectanglePath(RectangleF rect, SizeF cornerSize)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        // cornerSize is the full corner ellipse, so the radius is half of it. A rect of
        // (0,0,100,50) with cornerSize (20,10) gives radius (10,5), a top edge from (10,0) to
        // (90,0) and a top-right arc in box (80,0,20,10) running from (90,0) to (100,5).
        SizeF radius = new SizeF(cornerSize.Width / 2f, cornerSize.Height / 2f);

        PolylineShape top = new PolylineShape();
        top.Points.Add(new PointF(rect.Left + radius.Width, rect.Top));
        top.Points.Add(new PointF(rect.Right - radius.Width, rect.Top));
        figure.AddChild(top);
        ArcAngleCalculator calculator = new ArcAngleCalculator();
        ArcGeometry topRight = calculator.CreateArc(new RectangleF(rect.Right - cornerSize.Width, rect.Top, cornerSize.Width, cornerSize.Height), new PointF(rect.Right - radius.Width, rect.Top), new PointF(rect.Right, rect.Top + radius.Height));
        figure.AddSegments(topRight);

        // After the top edge, each straight side is a polyline holding only its end point. The
        // pieces run top, top-right, right, bottom-right, bottom, bottom-left, left, top-left, and
        // one calculator is reused for all four arcs.
        PolylineShape right = new PolylineShape();
        right.Points.Add(new PointF(rect.Right, rect.Bottom - radius.Height));
        figure.AddChild(right);
        ArcGeometry bottomRight = calculator.CreateArc(new RectangleF(rect.Right - cornerSize.Width, rect.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height), new PointF(rect.Right, rect.Bottom - radius.Height), new PointF(rect.Right - radius.Width, rect.Bottom));
        figure.AddSegments(bottomRight);

        PolylineShape bottom = new PolylineShape();
        bottom.Points.Add(new PointF(rect.Left + radius.Width, rect.Bottom));
        figure.AddChild(bottom);
        ArcGeometry bottomLeft = calculator.CreateArc(new RectangleF(rect.Left, rect.Bottom - cornerSize.Height, cornerSize.Width, cornerSize.Height), new PointF(rect.Left + radius.Width, rect.Bottom), new PointF(rect.Left, rect.Bottom - radius.Height));
        figure.AddSegments(bottomLeft);

        PolylineShape left = new PolylineShape();
        left.Points.Add(new PointF(rect.Left, rect.Top + radius.Height));
        figure.AddChild(left);
        ArcGeometry topLeft = calculator.CreateArc(new RectangleF(rect.Left, rect.Top, cornerSize.Width, cornerSize.Height), new PointF(rect.Left, rect.Top + radius.Height), new PointF(rect.Left + radius.Width, rect.Top));
        figure.AddSegments(topLeft);

        return path;
    }

    /// <summary>
    /// Turns the cardinal segment from points[index] to points[index+1] into four Bezier points.
    /// Each endpoint tangent is tension times the difference of its neighbours, and the inner
    /// control points sit a third of a tangent away from the endpoints.
    /// </summary>
    private static PointF[] ComputeBezierSegment(PointF[] points, int index, float tension)
    {
        PointF[] array = new PointF[4];
        // Clamping the neighbours at both ends makes the edge tangents use the segment's own
        // points; index+1 must still be a valid index.
        int previous = index - 1;
        if (previous < 0)
        {
            previous = 0;
        }

        int current = index;
        int next = index + 1;
        int afterNext = index + 2;
        if (afterNext > points.Length - 1)
        {
            afterNext = next;
        }

        PointF pointF = points[current];
        PointF pointF2 = points[next];
        PointF pointF3 = new PointF(tension * (points[next].X - points[previous].X), tension * (points[next].Y - points[previous].Y));
        PointF pointF4 = new PointF(tension * (points[afterNext].X - points[current].X), tension * (points[afterNext].Y - points[current].Y));
        // For points (0,0),(3,0),(6,3) with index 0 and tension 0.5, the tangents are (1.5,0) and
        // (3,1.5), so the segment is (0,0),(0.5,0),(2,-0.5),(3,0).
        PointF pointF5 = new PointF((pointF3.X + 3f * pointF.X) / 3f, (pointF3.Y + 3f * pointF.Y) / 3f);
        PointF pointF6 = new PointF((3f * pointF2.X - pointF4.X) / 3f, (3f * pointF2.Y - pointF4.Y) / 3f);
        array[0] = pointF;
        array[1] = pointF5;
        array[2] = pointF6;
        array[3] = pointF2;
        return array;
    }

    internal static PointF[] ConvertCardinalToBezier(PointF[] points, bool isClosed, float tension)
    {
        // An open curve has one segment fewer than its points and a closed one has as many
        // segments as points. The output holds three points per segment plus one, because
        // neighbouring segments share an endpoint.
        int num = points.Length - 1;
        if (isClosed)
        {
            num++;
        }

        PointF[] array = new PointF[num * 3 + 1];
        PointF[] array2;
        if (isClosed)
        {
            // The last point is prepended and the first two appended so that every segment sees
            // wrapped neighbours. Three points p0,p1,p2 become p2,p0,p1,p2,p0,p1, segments start
            // at indices 1 to 3, and the result has 10 points.
            array2 = new PointF[points.Length + 3];
            points.CopyTo(array2, 1);
            array2[0] = points[points.Length - 1];
            array2[points.Length + 1] = array2[1];
            array2[points.Length + 2] = array2[2];
        }
        else
        {
            array2 = points;
        }

        for (int i = 0; i < num; i++)
        {
            int index = (isClosed ? (i + 1) : i);
            PointF[] array3 = ComputeBezierSegment(array2, index, tension);
            array[i * 3] = array3[0];
            array[i * 3 + 1] = array3[1];
            array[i * 3 + 2] = array3[2];
            array[i * 3 + 3] = array3[3];
        }
        return array;
    }

    /// <summary>
    /// Groups consecutive points of the same kind into one segment. A Start flushes the pending run
    /// and opens a new one. A kind change flushes the run and opens the next with the previous
    /// point, so adjacent segments share it. types must cover every index of points.
    /// </summary>
    internal static CompositeShape CreatePathFromTypedPoints(PointF[] points, PointKind[] types, bool isClosed)
    {
        CompositeShape path = new CompositeShape();
        ClosedShape figure = new ClosedShape();
        path.AddChild(figure);
        figure.SetIsClosed(isClosed);
        List<PointF> list = null;
        PointKind previousKind = PointKind.Start;
        for (int i = 0; i < points.Length; i++)
        {
            if (types[i] == PointKind.Start)
            {
                AddSegment(figure, list, previousKind);
                list = new List<PointF>();
                previousKind = PointKind.Start;
            }

            // Types Start, Line, Line, Bezier, Bezier, Bezier give a polyline p0,p1,p2 and then
            // Bezier segments from p2,p3,p4,p5; the Start point joins whichever kind follows it.
            if (previousKind != PointKind.Start && previousKind != types[i])
            {
                AddSegment(figure, list, previousKind);
                list = new List<PointF>();
                if (i > 0)
                {
                    list.Add(points[i - 1]);
                }
            }

            if (list != null)
            {
                list.Add(points[i]);
            }

            previousKind = types[i];
            // The last point flushes whatever run is still open.
            if (i == points.Length - 1)
            {
                AddSegment(figure, list, previousKind);
            }
        }
        return path;
    }

    /// <summary>
    /// A null run is ignored, and a run whose kind is neither Line nor Bezier, such as a lone
    /// Start, adds nothing.
    /// </summary>
    private static void AddSegment(ClosedShape figure, List<PointF> points, PointKind kind)
    {
        if (points == null)
        {
            return;
        }

        if (kind == PointKind.Line)
        {
            figure.AddPolyline(points.ToArray());
        }
        else if (kind == PointKind.Bezier)
        {
            figure.AddBezierSegments(points.ToArray());
        }
    }
}
