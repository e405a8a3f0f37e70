/*
 * Builds ShapeGroup trees that each wrap one or more PathGeometry3 paths, made from point arrays,
 * elliptical arcs, a rounded rectangle or a mix of line and Bezier runs. Arc-based builders get
 * their curves from an EllipseArcConverter, either computed from two points by ArcCalculator or
 * built from angles. Some of them append point sequences that carry the figure on from the arc.
 * ToBezierCurve turns points into cubic Bezier control points with a tension factor.
 * BuildSegmentedPath splits points into runs by SegmentKind2 and hands each run to AddSegment.
 */
using System;
using System.Collections.Generic;

internal sealed class PathFactory2
{
    internal static ShapeGroup BuildPath(Offset2D[] points, bool closed)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(points), closed);
        group.AddChild(path);
        return group;
    }

    /// <summary>
    /// Adds one child path per figure, all with the same closed flag; an empty array gives an empty
    /// group.
    /// </summary>
    internal static ShapeGroup BuildPaths(Offset2D[][] figures, bool closed)
    {
        ShapeGroup group = new ShapeGroup();
        foreach (Offset2D[] figure in figures)
        {
            PathGeometry3 path = PathGeometry3.FromPointsAndClosed(Vector3D2.FromPointFArray(figure), closed);
            group.AddChild(path);
        }
        return group;
    }

    internal static ShapeGroup BuildOpenPath(Offset2D[] points)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = PathGeometry3.FromOpenPoints(Vector3D2.FromPointFArray(points));
        group.AddChild(path);
        return group;
    }

    internal static ShapeGroup CreateLinePath(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        // ArcCalculator fits start and end to the ellipse in bounds, and nothing else is added to
        // the path.
        EllipseArcConverter arc = new ArcCalculator().ComputeArc(bounds, (Vector3D2)start, (Vector3D2)end);
        path.AddCurves(arc);
        return group;
    }

    internal static ShapeGroup CreateOffsetLinePath(FloatRect bounds, float startAngle, float sweepAngle)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        // The arc is given by start and sweep angles, widened to double, rather than by points.
        EllipseArcConverter arc = new EllipseArcConverter(bounds, (double)startAngle, (double)sweepAngle);
        path.AddCurves(arc);
        return group;
    }

    internal static ShapeGroup CreateRectanglePath(FloatRect bounds)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        // Only bounds is passed, so the curves are whatever EllipseArcConverter produces for
        // bounds alone.
        EllipseArcConverter arc = new EllipseArcConverter(bounds);
        path.AddCurves(arc);
        return group;
    }

    internal static ShapeGroup CreateRoundedRectPath(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        EllipseArcConverter arc = new ArcCalculator().ComputeArc(bounds, (Vector3D2)start, (Vector3D2)end, ArcDirection.Clockwise);
        path.AddCurves(arc);
        // After the arc, a run through ReferencePoint and then StartPoint continues the figure
        // from the arc's end, past the reference point, back to the start.
        PointSequence3 sequence = new PointSequence3();
        sequence.GetPoints().Add(arc.ReferencePoint());
        sequence.GetPoints().Add(arc.StartPoint());
        path.AddChild(sequence);
        return group;
    }

    internal static ShapeGroup CreateRoundedRectPathOffset(FloatRect bounds, float startAngle, float sweepAngle)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        EllipseArcConverter arc = new EllipseArcConverter(bounds, (double)startAngle, (double)sweepAngle);
        path.AddCurves(arc);
        PointSequence3 sequence = new PointSequence3();
        sequence.GetPoints().Add(arc.ReferencePoint());
        sequence.GetPoints().Add(arc.StartPoint());
        path.AddChild(sequence);
        return group;
    }

    internal static ShapeGroup CreateCornerPath(FloatRect bounds, Offset2D start, Offset2D end)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        EllipseArcConverter arc = new ArcCalculator().ComputeArc(bounds, (Vector3D2)start, (Vector3D2)end, ArcDirection.Clockwise);
        path.AddCurves(arc);
        // Only StartPoint follows the arc, so the figure goes from the arc's end straight back to
        // its start.
        PointSequence3 sequence = new PointSequence3();
        sequence.GetPoints().Add(arc.StartPoint());
        path.AddChild(sequence);
        return group;
    }

    internal static ShapeGroup CreateRoundedRectangle(FloatRect bounds, FloatPoint cornerSize)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        // cornerSize is the full size of each corner's ellipse box, so the straight edges stop
        // half of it in from each corner.
        FloatPoint radius = new FloatPoint(cornerSize.GetX() / 2f, cornerSize.GetY() / 2f);

        // The outline is built in the order top, right, bottom, left. Each edge after the first
        // adds only its end point, because the arc before it already ends at its start. For bounds
        // (0, 0, 100, 50) and cornerSize (20, 10), the top edge runs from (10, 0) to (90, 0), and
        // the top-right arc sits in (80, 0, 20, 10), going from (90, 0) to (100, 5).
        PointSequence3 topEdge = new PointSequence3();
        topEdge.GetPoints().Add(new Vector3D2((double)(bounds.GetLeft() + radius.GetX()), (double)bounds.GetTop()));
        topEdge.GetPoints().Add(new Vector3D2((double)(bounds.GetRight() - radius.GetX()), (double)bounds.GetTop()));
        path.AddChild(topEdge);
        ArcCalculator calculator = new ArcCalculator();
        EllipseArcConverter topRight = calculator.ComputeArc(
            new FloatRect(bounds.GetRight() - cornerSize.GetX(), bounds.GetTop(), cornerSize.GetX(), cornerSize.GetY()),
            new Vector3D2((double)(bounds.GetRight() - radius.GetX()), (double)bounds.GetTop()),
            new Vector3D2((double)bounds.GetRight(), (double)(bounds.GetTop() + radius.GetY())));
        path.AddCurves(topRight);

        PointSequence3 rightEdge = new PointSequence3();
        rightEdge.GetPoints().Add(new Vector3D2((double)bounds.GetRight(), (double)(bounds.GetBottom() - radius.GetY())));
        path.AddChild(rightEdge);
        EllipseArcConverter bottomRight = calculator.ComputeArc(
            new FloatRect(bounds.GetRight() - cornerSize.GetX(), bounds.GetBottom() - cornerSize.GetY(), cornerSize.GetX(), cornerSize.GetY()),
            new Vector3D2((double)bounds.GetRight(), (double)(bounds.GetBottom() - radius.GetY())),
            new Vector3D2((double)(bounds.GetRight() - radius.GetX()), (double)bounds.GetBottom()));
        path.AddCurves(bottomRight);

        PointSequence3 bottomEdge = new PointSequence3();
        bottomEdge.GetPoints().Add(new Vector3D2((double)(bounds.GetLeft() + radius.GetX()), (double)bounds.GetBottom()));
        path.AddChild(bottomEdge);
        EllipseArcConverter bottomLeft = calculator.ComputeArc(
            new FloatRect(bounds.GetLeft(), bounds.GetBottom() - cornerSize.GetY(), cornerSize.GetX(), cornerSize.GetY()),
            new Vector3D2((double)(bounds.GetLeft() + radius.GetX()), (double)bounds.GetBottom()),
            new Vector3D2((double)bounds.GetLeft(), (double)(bounds.GetBottom() - radius.GetY())));
        path.AddCurves(bottomLeft);

        PointSequence3 leftEdge = new PointSequence3();
        leftEdge.GetPoints().Add(new Vector3D2((double)bounds.GetLeft(), (double)(bounds.GetTop() + radius.GetY())));
        path.AddChild(leftEdge);
        EllipseArcConverter topLeft = calculator.ComputeArc(
            new FloatRect(bounds.GetLeft(), bounds.GetTop(), cornerSize.GetX(), cornerSize.GetY()),
            new Vector3D2((double)bounds.GetLeft(), (double)(bounds.GetTop() + radius.GetY())),
            new Vector3D2((double)(bounds.GetLeft() + radius.GetX()), (double)bounds.GetTop()));
        path.AddCurves(topLeft);
        return group;
    }

    /// <summary>
    /// Returns the four control points of the cubic between points[index] and points[index + 1].
    /// Each end's tangent is tension times the difference between that point's neighbours. The
    /// inner controls lie a third of the tangent away: start + t1/3 and end - t2/3.
    /// </summary>
    private static Offset2D[] ComputeBezierSegment(Offset2D[] points, int index, float tension)
    {
        Offset2D[] array = new Offset2D[4];
        int previous = index - 1;
        // Clamping the neighbour indices lets an open curve's first and last segments use the
        // segment end itself where no outer neighbour exists.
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
        Offset2D start = points[current];
        Offset2D end = points[next];
        // For (0, 0), (3, 0), (6, 0) with tension 0.5 and index 0, the start tangent is 0.5 x 3 =
        // 1.5 and the end tangent 0.5 x 6 = 3. The segment is therefore (0, 0), (0.5, 0), (2, 0),
        // (3, 0).
        Offset2D startTangent = new Offset2D(tension * (float)(points[next].GetX() - points[previous].GetX()), tension * (float)(points[next].GetY() - points[previous].GetY()));
        Offset2D endTangent = new Offset2D(tension * (float)(points[afterNext].GetX() - points[current].GetX()), tension * (float)(points[afterNext].GetY() - points[current].GetY()));
        Offset2D control1 = new Offset2D((float)(startTangent.GetX() + (float)(3f * start.GetX())) / 3f, (float)(startTangent.GetY() + (float)(3f * start.GetY())) / 3f);
        Offset2D control2 = new Offset2D((float)((float)(3f * end.GetX()) - endTangent.GetX()) / 3f, (float)((float)(3f * end.GetY()) - endTangent.GetY()) / 3f);
        array[0] = start;
        array[1] = control1;
        array[2] = control2;
        array[3] = end;
        return array;
    }

    internal static Offset2D[] ToBezierCurve(Offset2D[] points, bool closed,
        float tension)
    {
        // n points give n - 1 segments when open and n when closed. Segments share their end
        // points, so the result holds 3 x segments + 1 points.
        int segmentCount = points.Length - 1;
        if (closed)
        {
            segmentCount++;
        }
        Offset2D[] array = new Offset2D[segmentCount * 3 + 1];
        Offset2D[] array2;
        if (closed)
        {
            // The closed case pads the points as [last, p0 ... pn-1, p0, p1], so every segment,
            // including the wrap back to p0, finds both neighbours. With three points this is [p2,
            // p0, p1, p2, p0, p1], giving three segments.
            array2 = new Offset2D[points.Length + 3];
            points.CopyTo(array2, 1);
            array2[0] = points[points.Length - 1];
            array2[points.Length + 1] = array2[1];
            array2[points.Length + 2] = array2[2];
        }
        else
        {
            array2 = points;
        }
        for (int i = 0; i < segmentCount; i++)
        {
            // The padding shifts every real point up by one, hence index i + 1 when closed.
            int index = closed ? (i + 1) : i;
            Offset2D[] array3 = ComputeBezierSegment(array2, index, tension);
            array[i * 3] = array3[0];
            array[i * 3 + 1] = array3[1];
            array[i * 3 + 2] = array3[2];
            // This slot is overwritten by the next segment's start, which is the same point.
            array[i * 3 + 3] = array3[3];
        }
        return array;
    }

    /// <summary>
    /// kinds must be at least as long as points, because each point's kind is read by index.
    /// </summary>
    internal static ShapeGroup BuildSegmentedPath(Offset2D[] points, SegmentKind2[] kinds, bool closed)
    {
        ShapeGroup group = new ShapeGroup();
        PathGeometry3 path = new PathGeometry3();
        group.AddChild(path);
        path.SetClosed(closed);
        List<Offset2D> list = null;
        // Points are collected only once a list exists, and the first Start or the first change of
        // kind creates it. For kinds Start, Line, Line, Bezier, Bezier, Bezier, points p0 to p2
        // become a polyline and the Bezier run takes p2 to p5.
        SegmentKind2 previousKind = SegmentKind2.Start;
        for (int i = 0; i < points.Length; i++)
        {
            // A Start kind flushes the current run and begins a new one.
            if (kinds[i] == SegmentKind2.Start)
            {
                PathFactory2.AddSegment(path, list, previousKind);
                list = new List<Offset2D>();
                previousKind = SegmentKind2.Start;
            }
            if (previousKind != SegmentKind2.Start && previousKind != kinds[i])
            {
                PathFactory2.AddSegment(path, list, previousKind);
                // The new run begins with the previous run's last point, so the two segments
                // connect.
                list = new List<Offset2D>();
                if (i > 0)
                {
                    list.Add(points[i - 1]);
                }
            }
            if (list != null)
            {
                list.Add(points[i]);
            }
            previousKind = kinds[i];
            // Flushes the last run, since no later Start or change of kind would end it.
            if (i == points.Length - 1)
            {
                PathFactory2.AddSegment(path, list, previousKind);
            }
        }
        return group;
    }

    private static void AddSegment(
        PathGeometry3 path,
        List<Offset2D> points,
        SegmentKind2 kind)
    {
        if (points == null)
        {
            return;
        }
        // Kinds other than Line and Bezier add nothing, so their collected points are dropped.
        if (kind == SegmentKind2.Line)
        {
            path.AddPolyline(Vector3D2.FromPointFArray(points.ToArray()));
        }
        else if (kind == SegmentKind2.Bezier)
        {
            path.AddBezierSegments(Vector3D2.FromPointFArray(points.ToArray()));
        }
    }
}
