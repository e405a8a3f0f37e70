/*
 * Builds ShapeElement4 drawing paths from point lists, segment-typed point lists, arcs, pies,
 * chords, ellipses and rounded rectangles. Each factory creates an element, passes a
 * PathCollection to it through aroh and fills that path with ArcShape3 and BezierCurve pieces.
 * Arcs come either from two boundary points, turned into angles by CreateArcFromPoints, or from
 * explicit start and sweep angles. ConvertToBezierPoints separately turns a cardinal spline into
 * cubic Bezier points through ComputeBezierSegment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;

internal sealed class PathFactory
{
    internal static ShapeElement4 CreateCurvePath(PointF[] points, bool closed)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = PathCollection.FromPoints(points, closed);
        element.aroh(path);
        return element;
    }

    internal static ShapeElement4 CreateCurvePaths(PointF[][] pointSets, bool closed)
    {
        ShapeElement4 element = new ShapeElement4();
        int index = 0;
        // Walks the outer dimension, building one PathCollection per inner point array, all on the
        // same element.
        while (index < pointSets.GetLength(0))
        {
            PathCollection path = PathCollection.FromPoints(pointSets[index], closed);
            element.aroh(path);
            index++;
        }
        return element;
    }

    internal static ShapeElement4 CreateOpenCurvePath(PointF[] points)
    {
        ShapeElement4 element = new ShapeElement4();
        // Uses FromPolygon instead of FromPoints and takes no closed flag.
        PathCollection path = PathCollection.FromPolygon(points);
        element.aroh(path);
        return element;
    }

    internal static ShapeElement4 CreateArcPath(RectangleF bounds, PointF start, PointF end)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        ArcShape3 arc = CreateArcFromPoints(bounds, start, end);
        path.aroh(arc);
        return element;
    }

    internal static ShapeElement4 CreateArcPathByAngles(RectangleF bounds, float startAngle, float sweepAngle)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        ArcShape3 arc = CreateArcFromAngles(bounds, startAngle, sweepAngle);
        path.aroh(arc);
        return element;
    }

    internal static ShapeElement4 CreateEllipsePath(RectangleF bounds)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        // Equal start and end points give CreateArcFromPoints a zero sweep, which it turns into a
        // full 360-degree arc over bounds.
        ArcShape3 arc = CreateArcFromPoints(bounds, PointF.Empty, PointF.Empty);
        path.aroh(arc);
        return element;
    }

    internal static ShapeElement4 CreatePiePath(RectangleF bounds, PointF start, PointF end)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        ArcShape3 arc = CreateArcFromPoints(bounds, start, end);
        path.aroh(arc);
        // The wedge is finished by a line through the arc's CornerPoint back to its StartPoint,
        // and then the path is marked closed.
        BezierCurve line = new BezierCurve();
        line.aamr().Add(arc.CornerPoint());
        line.aamr().Add(arc.StartPoint());
        path.aroh(line);
        path.IsClosed(true);
        return element;
    }

    internal static ShapeElement4 CreatePieByAngles(RectangleF bounds, float startAngle, float sweepAngle)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        ArcShape3 arc = CreateArcFromAngles(bounds, startAngle, sweepAngle);
        path.aroh(arc);
        BezierCurve line = new BezierCurve();
        line.aamr().Add(arc.CornerPoint());
        line.aamr().Add(arc.StartPoint());
        path.aroh(line);
        path.IsClosed(true);
        return element;
    }

    internal static ShapeElement4 CreateChordPath(RectangleF bounds, PointF start, PointF end)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        ArcShape3 arc = CreateArcFromPoints(bounds, start, end);
        path.aroh(arc);
        // Only the arc's StartPoint is added, so the line runs back to where the arc began; unlike
        // the pie, this path is not marked closed.
        BezierCurve line = new BezierCurve();
        line.aamr().Add(arc.StartPoint());
        path.aroh(line);
        return element;
    }

    internal static ShapeElement4 CreateRoundedRectanglePath(RectangleF bounds, SizeF cornerSize)
    {
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        // Each side is a one-point BezierCurve that stops half a corner short of the next corner,
        // followed by a 90-degree arc in a cornerSize box, in the order top, right, bottom, left.
        // Example: bounds (0,0,100,50) and cornerSize (20,10) give a top line to (90,0) and a
        // top-right arc in (80,0,20,10) starting at 270.
        SizeF halfCorner = new SizeF((cornerSize.Width / 2f), (cornerSize.Height / 2f));

        BezierCurve topLine = new BezierCurve();
        topLine.aamr().Add(new PointF(bounds.Right - halfCorner.Width, bounds.Top));
        path.aroh(topLine);
        ArcShape3 topRight = CreateArcFromAngles(new RectangleF((bounds.Right - cornerSize.Width), bounds.Top, cornerSize.Width, cornerSize.Height), 270f, 90f);
        path.aroh(topRight);

        BezierCurve rightLine = new BezierCurve();
        rightLine.aamr().Add(new PointF(bounds.Right, (bounds.Bottom - halfCorner.Height)));
        path.aroh(rightLine);
        ArcShape3 bottomRight = CreateArcFromAngles(new RectangleF((bounds.Right - cornerSize.Width), (bounds.Bottom - cornerSize.Height), cornerSize.Width, cornerSize.Height), 0f, 90f);
        path.aroh(bottomRight);

        BezierCurve bottomLine = new BezierCurve();
        bottomLine.aamr().Add(new PointF((bounds.Left + halfCorner.Width), bounds.Bottom));
        path.aroh(bottomLine);
        ArcShape3 bottomLeft = CreateArcFromAngles(new RectangleF(bounds.Left, (bounds.Bottom - cornerSize.Height), cornerSize.Width, cornerSize.Height), 90f, 90f);
        path.aroh(bottomLeft);

        BezierCurve leftLine = new BezierCurve();
        leftLine.aamr().Add(new PointF(bounds.Left, (bounds.Top + halfCorner.Height)));
        path.aroh(leftLine);
        ArcShape3 topLeft = CreateArcFromAngles(new RectangleF(bounds.Left, bounds.Top, cornerSize.Width, cornerSize.Height), 180f, 90f);
        path.aroh(topLeft);

        return element;
    }

    /// <summary>
    /// Angles are taken from the ellipse centre with the y difference flipped, so Atan2 yields
    /// counterclockwise radians; only direction matters, not the points' distance from the centre.
    /// Example: bounds (0,0,100,100) have centre (50,50); start (100,50) gives 0 and end (50,0)
    /// gives π/2, so the arc gets start angle 0 and value -90.
    /// </summary>
    private static ArcShape3 CreateArcFromPoints(RectangleF bounds, PointF start, PointF end)
    {
        ArcShape3 arc;
        float endAngle;
        float startAngle;
        float sweepAngle;
        SizeF radius = new SizeF((bounds.Width / 2f), (bounds.Height / 2f));
        PointF center = new PointF((bounds.X + radius.Width), (bounds.Y + radius.Height));
        startAngle = (float)(Math.Atan2((center.Y - start.Y), (start.X - center.X)));
        endAngle = (float)(Math.Atan2((center.Y - end.Y), (end.X - center.X)));
        arc = new ArcShape3();
        arc.SetOrigin(bounds.Location);
        arc.SetSize(bounds.Size);
        arc.SetStartAngle((float)(AngleConversion.ToDegrees(-(startAngle))));
        // Atan2 lies in (-π, π], so adding 2π when the end is smaller keeps the sweep in [0, 2π)
        // and always in one direction.
        if (endAngle < startAngle)
        {
            endAngle = (endAngle + 6.2831855f);
        }
        sweepAngle = (endAngle - startAngle);
        if (sweepAngle == 0f)
        {
            arc.SetEndAngle(360f);
        }
        else
        {
            // The sweep is negated back into degrees; here, as in CreateArcFromAngles, SetEndAngle
            // receives a sweep, not an absolute end angle.
            arc.SetEndAngle((float)(AngleConversion.ToDegrees(-(sweepAngle))));
        }
        return arc;
    }

    private static ArcShape3 CreateArcFromAngles(RectangleF bounds, float startAngle, float sweepAngle)
    {
        ArcShape3 arc = new ArcShape3();
        arc.SetOrigin(bounds.Location);
        arc.SetSize(bounds.Size);
        arc.SetStartAngle(startAngle);
        arc.SetEndAngle(sweepAngle);
        return arc;
    }

    /// <summary>
    /// Converts the span from points[index] to points[index+1] into four cubic Bezier points. Each
    /// tangent is tension times the difference between an endpoint's neighbours, and the inner
    /// controls sit a third of a tangent inside the span; a missing neighbour at either end is
    /// replaced by the endpoint. Example: (0,0),(3,0),(6,3) with tension 0.5 at index 0 give
    /// tangents (1.5,0) and (3,1.5), so the controls are (0.5,0) and (2,-0.5).
    /// </summary>
    private static PointF[] ComputeBezierSegment(PointF[] points, int index, float tension)
    {
        PointF[] segment = new PointF[4];
        int previous = (index - 1);
        if (previous < 0)
        {
            previous = 0;
        }
        int current = index;
        int following = (index + 1);
        int afterNext = (index + 2);
        if (afterNext > (points.Length - 1))
        {
            afterNext = following;
        }

        PointF start = points[current];
        PointF end = points[following];
        PointF startTangent = new PointF((tension * (points[following].X - points[previous].X)), (tension * (points[following].Y - points[previous].Y)));
        PointF endTangent = new PointF((tension * (points[afterNext].X - points[current].X)), (tension * (points[afterNext].Y - points[current].Y)));
        PointF firstControl = new PointF(((startTangent.X + (3f * start.X)) / 3f), ((startTangent.Y + (3f * start.Y)) / 3f));
        PointF secondControl = new PointF((((3f * end.X) - endTangent.X) / 3f), (((3f * end.Y) - endTangent.Y) / 3f));
        segment[0] = start;
        segment[1] = firstControl;
        segment[2] = secondControl;
        segment[3] = end;
        return segment;
    }

    /// <summary>
    /// Produces 3 × segments + 1 points: each segment writes four entries from segment × 3, and its
    /// last entry is overwritten by the next segment's identical first point, so neighbouring
    /// segments share endpoints.
    /// </summary>
    internal static PointF[] ConvertToBezierPoints(PointF[] points, bool closed, float tension)
    {
        int segmentCount = points.Length - 1;
        if (closed)
        {
            segmentCount++;
        }
        PointF[] result = new PointF[((segmentCount * 3) + 1)];
        PointF[] source;
        if (closed)
        {
            // Padding gives every span neighbours on both sides. Example: p0..p3 become
            // p3,p0,p1,p2,p3,p0,p1, and segments use indices 1 to 4, the last running from p3 to
            // p0.
            source = new PointF[(points.Length + 3)];
            points.CopyTo(source, 1);
            source[0] = points[points.Length - 1];
            source[(points.Length + 1)] = source[1];
            source[(points.Length + 2)] = source[2];
        }
        else
        {
            source = points;
        }
        for (int segment = 0; segment < segmentCount; segment++)
        {
            int index = closed ? (segment + 1) : segment;
            PointF[] bezier = ComputeBezierSegment(source, index, tension);
            result[segment * 3] = bezier[0];
            result[(segment * 3) + 1] = bezier[1];
            result[(segment * 3) + 2] = bezier[2];
            result[(segment * 3) + 3] = bezier[3];
        }
        return result;
    }

    /// <summary>
    /// Groups consecutive points of one type into runs and passes each run to AppendSegment when
    /// the type changes or the input ends, so types must be at least as long as points. A run after
    /// a type change is seeded with the previous point so runs join, while a Start entry begins a
    /// fresh run without it. Example: Start, Line, Line, Bezier, Bezier give the line run p0,p1,p2,
    /// then the Bezier run p2,p3,p4.
    /// </summary>
    internal static ShapeElement4 CreatePathFromSegments(PointF[] points, SegmentType2[] types, bool closed)
    {
        int index;
        ArrayList currentPoints;
        SegmentType2 currentType;
        ShapeElement4 element = new ShapeElement4();
        PathCollection path = new PathCollection();
        element.aroh(path);
        path.IsClosed(closed);
        currentPoints = null;
        currentType = SegmentType2.Start;
        for (index = 0; index < points.Length; index++)
        {
            // Until a Start is seen or the type changes, currentPoints stays null and those points
            // are skipped.
            if ((currentType != SegmentType2.Start) && (currentType != types[index]))
            {
                AppendSegment(ref path, currentPoints, currentType);
                currentPoints = new ArrayList();
                if (index > 0)
                {
                    currentPoints.Add(points[index - 1]);
                }
            }
            if (types[index] == SegmentType2.Start)
            {
                currentPoints = new ArrayList();
            }
            if (currentPoints != null)
            {
                currentPoints.Add(points[index]);
            }
            currentType = types[index];
            if (index == (points.Length - 1))
            {
                AppendSegment(ref path, currentPoints, currentType);
            }
        }
        return element;
    }

    /// <summary>
    /// Line runs go to SetPoints and Bezier runs to AddPoints; a null run or any other type adds
    /// nothing.
    /// </summary>
    private static void AppendSegment(ref PathCollection path, ArrayList segmentPoints, SegmentType2 type)
    {
        if (segmentPoints != null)
        {
            if (type != SegmentType2.Line)
            {
                if (type == SegmentType2.Bezier)
                {
                    PointF[] bezierPoints = new PointF[segmentPoints.Count];
                    segmentPoints.CopyTo(bezierPoints);
                    path.AddPoints(bezierPoints);
                    return;
                }
            }
            else
            {
                PointF[] linePoints = new PointF[segmentPoints.Count];
                segmentPoints.CopyTo(linePoints);
                path.SetPoints(linePoints);
            }
        }
    }
}
