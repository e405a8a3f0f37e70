using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Builds GarmenixPath objects from point lists, elliptical arcs, rounded rectangles and typed
/// point runs, and turns point lists into cubic Bezier control points. Each builder creates a path,
/// gives it a figure and appends arcs and polyline segments in drawing order; only
/// PathFromPointSets adds several figures. SplineBezierPoints calls GetCurveSegment once per span,
/// and PathFromSegmentedPoints hands each grouped run to AddSegment.
/// </summary>
internal sealed class PathBuilder2
{
    /// <summary>
    /// One figure holds all the points; isClosed is passed straight to CreateFromPoints.
    /// </summary>
    internal static GarmenixPath PathFromPoints(PointF[] points, bool isClosed) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = GarmenixPathFigure.CreateFromPoints(points, isClosed);
        path.AddChild(figure);
        return path;
    }

    /// <summary>
    /// Adds one figure per inner array, all with the same isClosed flag; an empty outer array
    /// yields a path with no figures.
    /// </summary>
    internal static GarmenixPath PathFromPointSets(PointF[][] pointsArrays, bool isClosed) {
        GarmenixPath path = new GarmenixPath();
        foreach (var points in pointsArrays) {
            GarmenixPathFigure figure = GarmenixPathFigure.CreateFromPoints(points, isClosed);
            path.AddChild(figure);
        }

        return path;
    }

    /// <summary>
    /// The points go to GarmenixPathFigure.CreateBezier, not CreateFromPoints, and no closed flag
    /// is given.
    /// </summary>
    internal static GarmenixPath PathFromPolyline(PointF[] points) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = GarmenixPathFigure.CreateBezier(points);
        path.AddChild(figure);
        return path;
    }

    /// <summary>
    /// ArcShapeBuilder.CreateArc finds the arc from the bounds and two points, using the overload
    /// without a direction.
    /// </summary>
    internal static GarmenixPath PathFromArcPoints(
        RectangleF rect,
        PointF pointOnUpperLeftArc,
        PointF pointOnRightArc) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new ArcShapeBuilder().CreateArc(rect, pointOnUpperLeftArc, pointOnRightArc);
        figure.AddGeometry(arc);
        return path;
    }

    /// <summary>
    /// The arc comes from start and sweep angles inside rect, so no ArcShapeBuilder is needed.
    /// </summary>
    internal static GarmenixPath PathFromArcAngles(RectangleF rect, float startAngle, float sweepAngle) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new EllipticalArc(rect, startAngle, sweepAngle);
        figure.AddGeometry(arc);
        return path;
    }

    internal static GarmenixPath PathFromEllipseBounds(RectangleF rect) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new EllipticalArc(rect);
        figure.AddGeometry(arc);
        return path;
    }

    /// <summary>
    /// The clockwise arc is followed by a polyline through the arc center and then the arc start,
    /// so the outline returns to where the arc began by way of the center.
    /// </summary>
    internal static GarmenixPath PathFromArcWithChord(
        RectangleF rect,
        PointF pointOnUpperLeftArc,
        PointF pointOnRightArc) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new ArcShapeBuilder().CreateArc(rect, pointOnUpperLeftArc, pointOnRightArc, ArcDirection2.Clockwise);
        figure.AddGeometry(arc);
        GarmenixPolyLineSegment seg = new GarmenixPolyLineSegment();
        seg.dput().Add(arc.Center());
        seg.dput().Add(arc.StartPoint());
        figure.AddChild(seg);
        return path;
    }

    /// <summary>
    /// Same arc, center, start outline as PathFromArcWithChord, with the arc built from angles
    /// instead of points.
    /// </summary>
    internal static GarmenixPath PathFromArcAnglesWithChord(RectangleF rect, float startAngle, float sweepAngle) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new EllipticalArc(rect, startAngle, sweepAngle);
        figure.AddGeometry(arc);
        GarmenixPolyLineSegment seg = new GarmenixPolyLineSegment();
        seg.dput().Add(arc.Center());
        seg.dput().Add(arc.StartPoint());
        figure.AddChild(seg);
        return path;
    }

    /// <summary>
    /// Only the arc start follows the arc, so the single line segment leads back to the start
    /// without passing the center.
    /// </summary>
    internal static GarmenixPath PathFromArcPointsOpen(
        RectangleF rect,
        PointF pointOnUpperLeftArc,
        PointF pointOnRightArc) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        EllipticalArc arc = new ArcShapeBuilder().CreateArc(rect, pointOnUpperLeftArc, pointOnRightArc, ArcDirection2.Clockwise);
        figure.AddGeometry(arc);
        GarmenixPolyLineSegment seg = new GarmenixPolyLineSegment();
        seg.dput().Add(arc.StartPoint());
        figure.AddChild(seg);
        return path;
    }

    /// <summary>
    /// cornerRadius is the full size of each corner ellipse. The outline runs top side, top-right
    /// arc, right side, bottom-right arc, bottom side, bottom-left arc, left side, top-left arc.
    /// </summary>
    internal static GarmenixPath PathFromRoundedRectangle(RectangleF rect, SizeF cornerRadius) {
        GarmenixPath path = new GarmenixPath();
        GarmenixPathFigure figure = new GarmenixPathFigure();
        path.AddChild(figure);
        // Halving gives the radii. Example: rect (0,0,100,50) and cornerRadius (20,10) give radius
        // (10,5), a top line from (10,0) to (90,0) and a top-right arc in box (80,0,20,10) from
        // (90,0) to (100,5).
        SizeF radius = new SizeF(cornerRadius.Width / 2, cornerRadius.Height / 2);

        // upper seg
        GarmenixPolyLineSegment topLineSeg = new GarmenixPolyLineSegment();
        topLineSeg.dput().Add(new PointF(rect.Left + radius.Width, rect.Top));
        topLineSeg.dput().Add(new PointF(rect.Right - radius.Width, rect.Top));
        figure.AddChild(topLineSeg);

        // upper, right
        var arcBuilder = new ArcShapeBuilder();
        // One ArcShapeBuilder serves all four corners; each corner box is cornerRadius in size and
        // sits in the matching corner of rect.
        var arcTopRight = arcBuilder.CreateArc(
            new RectangleF(rect.Right - cornerRadius.Width, rect.Top, cornerRadius.Width, cornerRadius.Height),
            new PointF(rect.Right - radius.Width, rect.Top),
            new PointF(rect.Right, rect.Top + radius.Height));
        figure.AddGeometry(arcTopRight);

        // right seg
        GarmenixPolyLineSegment rightLineSeg = new GarmenixPolyLineSegment();
        // Later sides list only their end point, (100,45) in the example; the top side is the only
        // one given both ends.
        rightLineSeg.dput().Add(new PointF(rect.Right, rect.Bottom - radius.Height));
        figure.AddChild(rightLineSeg);

        // right, bottom
        var arcBottomRight = arcBuilder.CreateArc(
            new RectangleF(rect.Right - cornerRadius.Width, rect.Bottom - cornerRadius.Height, cornerRadius.Width, cornerRadius.Height),
            new PointF(rect.Right, rect.Bottom - radius.Height),
            new PointF(rect.Right - radius.Width, rect.Bottom));
        figure.AddGeometry(arcBottomRight);

        // bottom seg
        GarmenixPolyLineSegment bottomLineSeg = new GarmenixPolyLineSegment();
        bottomLineSeg.dput().Add(new PointF(rect.Left + radius.Width, rect.Bottom));
        figure.AddChild(bottomLineSeg);

        // bottom, left
        var arcBottomLeft = arcBuilder.CreateArc(
            new RectangleF(rect.Left, rect.Bottom - cornerRadius.Height, cornerRadius.Width, cornerRadius.Height),
            new PointF(rect.Left + radius.Width, rect.Bottom),
            new PointF(rect.Left, rect.Bottom - radius.Height));
        figure.AddGeometry(arcBottomLeft);

        // left seg
        GarmenixPolyLineSegment leftLineSeg = new GarmenixPolyLineSegment();
        leftLineSeg.dput().Add(new PointF(rect.Left, rect.Top + radius.Height));
        figure.AddChild(leftLineSeg);

        // top, left
        var arcTopLeft = arcBuilder.CreateArc(
            new RectangleF(rect.Left, rect.Top, cornerRadius.Width, cornerRadius.Height),
            new PointF(rect.Left, rect.Top + radius.Height),
            new PointF(rect.Left + radius.Width, rect.Top));
        figure.AddGeometry(arcTopLeft);

        return path;
    }

    /// <summary>
    /// Turns one cardinal-spline span, from points[anchorIndex] to the next point, into cubic
    /// Bezier points: anchor, two control points, next anchor. anchorIndex + 1 must be a valid
    /// index.
    /// </summary>
    private static PointF[] GetCurveSegment(PointF[] points, int anchorIndex, float tension) {
        var res = new PointF[4];
        // At the first anchor there is no earlier point, so the anchor itself is used as the
        // previous one.
        var prevAnchorIndex = anchorIndex - 1;
        if (prevAnchorIndex < 0)
            prevAnchorIndex = 0;
        var anchorNextIndex = anchorIndex + 1;
        var controlNextIndex = anchorIndex + 2;
        // At the last span the next anchor is used in place of the point after it.
        if (controlNextIndex > points.Length - 1)
            controlNextIndex = anchorNextIndex;

        var anchor = points[anchorIndex];
        var anchorNext = points[anchorNextIndex];
        var vectorPrev = new PointF(
                tension * (points[anchorNextIndex].X - points[prevAnchorIndex].X),
                tension * (points[anchorNextIndex].Y - points[prevAnchorIndex].Y));
        var vectorNext = new PointF(
                tension * (points[controlNextIndex].X - points[anchorIndex].X),
                tension * (points[controlNextIndex].Y - points[anchorIndex].Y));
        // cp1 = anchor + tension * (next - previous) / 3 and cp2 = next - tension * (point after
        // next - anchor) / 3. Example: points (0,0),(3,0),(6,3), anchor 0 and tension 0.5 give cp1
        // (0.5,0) and cp2 (2,-0.5).
        var cp1 = new PointF(
                (vectorPrev.X + 3 * anchor.X) / 3,
                (vectorPrev.Y + 3 * anchor.Y) / 3);
        var cp2 = new PointF(
                (3 * anchorNext.X - vectorNext.X) / 3,
                (3 * anchorNext.Y - vectorNext.Y) / 3);

        res[0] = anchor;
        res[1] = cp1;
        res[2] = cp2;
        res[3] = anchorNext;

        return res;
    }

    /// <summary>
    /// Returns 3 * spans + 1 points, spans being Length - 1 when open and Length when closed: the
    /// first anchor, then two control points and an end anchor per span.
    /// </summary>
    internal static PointF[] SplineBezierPoints(PointF[] points, bool isClosed, float tension) {
        int count = points.Length - 1;
        if (isClosed) {
            count += 1;
        }

        PointF[] res = new PointF[count * 3 + 1];

        PointF[] pts;
        if (isClosed) {
            // Closed input is padded so every span has neighbours. Example: p0,p1,p2 becomes
            // p2,p0,p1,p2,p0,p1, and anchors 1 to 3 give spans p0-p1, p1-p2 and p2-p0.
            pts = new PointF[points.Length + 3];
            points.CopyTo(pts, 1);
            pts[0] = points[points.Length - 1];
            pts[points.Length + 1] = pts[1];
            pts[points.Length + 2] = pts[2];
        }
        else {
            pts = points;
        }

        for (int i = 0; i < count; ++i) {
            var anchor = isClosed ? i + 1 : i;
            var curvePts = GetCurveSegment(pts, anchor, tension);
            // Each span writes four slots; its last slot is overwritten by the next span's first,
            // which is the same point, so neighbouring curves share anchors.
            res[i * 3] = curvePts[0];
            res[i * 3 + 1] = curvePts[1];
            res[i * 3 + 2] = curvePts[2];
            res[i * 3 + 3] = curvePts[3];
        }

        return res;
    }

    /// <summary>
    /// types runs parallel to points and must be at least as long. Each Start opens a run, and a
    /// change between Line and Bezier closes the run and opens the next with the previous point so
    /// the pieces join. All runs go into one figure, closed or open as a whole.
    /// </summary>
    internal static GarmenixPath PathFromSegmentedPoints(PointF[] points, SegmentKind2[] types, bool isClosed) {
        GarmenixPath path = new GarmenixPath();
        var figure = new GarmenixPathFigure();
        path.AddChild(figure);
        figure.SetClosed(isClosed);
        // list stays null until the first Start, so points before it are dropped.
        List<PointF> list = null;
        SegmentKind2 prevType = SegmentKind2.Start;
        for (int i = 0; i < points.Length; i++) {
            if (types[i] == SegmentKind2.Start) {
                AddSegment(figure, list, prevType);
                list = new List<PointF>();
            }

            // Example: Start, Line, Bezier, Bezier, Bezier gives a polyline p0-p1, then Beziers
            // over p1 to p4.
            if (types[i] != SegmentKind2.Start && prevType != SegmentKind2.Start && prevType != types[i]) {
                AddSegment(figure, list, prevType);
                list = new List<PointF>();
                if (i > 0) {
                    list.Add(points[i - 1]);
                }
            }

            if (list != null) {
                list.Add(points[i]);
            }

            prevType = types[i];
            // The final run is flushed here, since no later Start or kind change will flush it.
            if (i == points.Length - 1) {
                AddSegment(figure, list, prevType);
            }
        }

        return path;
    }

    /// <summary>
    /// Null lists are skipped, as are runs of any kind other than Line or Bezier, so a run holding
    /// only a Start point adds nothing.
    /// </summary>
    private static void AddSegment(GarmenixPathFigure figure, List<PointF> list, SegmentKind2 type) {
        if (list != null) {
            if (type == SegmentKind2.Line) {
                figure.AddPolyLine(list.ToArray());
            }
            else if (type == SegmentKind2.Bezier) {
                figure.AddBeziers(list.ToArray());
            }
        }
    }
}
