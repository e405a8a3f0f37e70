/*
 * Splits a stroked DrawingShape into several offset sub-strokes, one per pair of positions in the
 * pen's float array, or passes the shape through unchanged when the pen or its array does not
 * qualify. For each part, the shape's geometry walks this object as a visitor through aegy. It
 * calls CanAccept when a figure starts, CanHandle for each polyline, CanProcess for each curve and
 * CanDecline when a figure ends. Each piece is shifted sideways by the part's distance and joined
 * to the previous piece by intersecting or clipping, and closed figures also join their last piece
 * back to the first. The shared OutlineState collects the result, which BuildDashSegment reads
 * back with dpbc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class DashedStrokeConverter : IAcceptanceRule
{
    /// <summary>
    /// Shapes gathered for the current part by BuildDashSegments; a new list is set on each call.
    /// </summary>
    private List<DrawingShape> outputPaths;

    /// <summary>
    /// Per-run state read and written by every visitor callback: the current figure, the previous
    /// and first pieces, the offset distance, and the counters and flags the join logic reads.
    /// BuildDashSegment replaces it on each run, so the callbacks only work during a visit that has
    /// set it.
    /// </summary>
    private OutlineState state;

    public DashedStrokeConverter()
    {
    }

    internal static readonly float[] EmptyDashArray = new float[0];

    /// <summary>
    /// Expands shape into shapes through a fresh converter, so the state of this instance is not
    /// touched.
    /// </summary>
    public virtual void AppendOutlines(List<DrawingShape> shapes, DrawingShape shape)
    {
        DashedStrokeConverter converter = new DashedStrokeConverter();
        converter.AddStrokeOutline(shapes, shape);
    }

    /// <summary>
    /// Builds a single offset stroke of shape from a part with length 1 shifted by offset, skipping
    /// the pen checks of AddStrokeOutline.
    /// </summary>
    public static DrawingShape CreateDashedOutline(DrawingShape shape, float offset)
    {
        return new DashedStrokeConverter().BuildDashSegment(shape, new DashPart(1f, offset));
    }

    /// <summary>
    /// Appends either shape itself or its offset parts to shapes. The shape goes in unchanged when
    /// it has no pen, its pen alignment is Inset, GeometryHelper3.evjb rejects the pen's float
    /// array, the pen draws round-capped dots, or CreateDashParts returns null. Otherwise only the
    /// generated parts are added and the original shape is not.
    /// </summary>
    internal void AddStrokeOutline(List<DrawingShape> shapes, DrawingShape shape)
    {
        if (shape.dbyc() == null || shape.dbyc().cedz() == PenAlignment.Inset)
        {
            shapes.Add(shape);
            return;
        }
        if (!GeometryHelper3.evjb(shape.dbyc().ceel()))
        {
            shapes.Add(shape);
            return;
        }
        if (shape.dbyc().ceei() == DashStyle.Dot && shape.dbyc().ceeh() == DashCap.Round)
        {
            shapes.Add(shape);
            return;
        }
        DashPart[] parts = CreateDashParts(shape.dbyc());
        if (parts == null)
        {
            shapes.Add(shape);
            return;
        }
        // Room for one more entry per part is requested before appending, although one part may
        // yield several shapes.
        int capacity = shapes.Count + parts.Length;
        CollectionHelper.ccfw<DrawingShape>(shapes, capacity);
        foreach (DashPart part in parts)
        {
            CollectionHelper.ccfx<DrawingShape>(shapes, this.BuildDashSegments(shape, part));
        }
    }

    /// <summary>
    /// Runs one visit for part and returns the shapes collected in outputPaths, ending with the
    /// shape from BuildDashSegment. Any exception during the walk is caught and replaced by a list
    /// holding one new DrawingShape.
    /// </summary>
    internal virtual List<DrawingShape> BuildDashSegments(DrawingShape shape, DashPart part)
    {
        try
        {
            this.SetState(new OutlineState(shape, part));
            this.SetOutputPaths(new List<DrawingShape>());
            // This visit runs on the state set above; BuildDashSegment then sets fresh state and
            // walks the geometry again.
            shape.dbye().aegy(this);
            this.GetOutputPaths().Add(this.BuildDashSegment(shape, part));
            return this.GetOutputPaths();
        }
        catch
        {
            return new List<DrawingShape>()
            {
                new DrawingShape()
            };
        }
    }

    /// <summary>
    /// Resets the state for shape and part, lets the geometry drive the visitor callbacks, then
    /// takes the assembled shape from the state. When its pen width (ceea) is below 1, the stroke
    /// is replaced by the outline from OutlineStrokeSink.BuildOutline, and the old fill (ceee) is
    /// copied onto that new shape.
    /// </summary>
    internal virtual DrawingShape BuildDashSegment(DrawingShape shape, DashPart part)
    {
        this.state = new OutlineState(shape, part);
        shape.dbye().aegy(this);
        DrawingShape result = this.state.dpbc();
        if (result.dbyc().ceea() < 1f)
        {
            FillSource2 fill = result.dbyc().ceee();
            result = new DrawingShape(OutlineStrokeSink.BuildOutline(result.dbye(), result.dbyc()));
            result.dbyc(fill);
        }
        return result;
    }

    /// <summary>
    /// Starts a new figure in the state; always returns true so the walk continues.
    /// </summary>
    public virtual bool CanAccept(PathFigure figure)
    {
        this.state.dpaz(figure);
        return true;
    }

    /// <summary>
    /// Called when a figure ends. Only figures with more than one piece (copj) for which copl holds
    /// get their last piece joined to the first; the walk continues either way.
    /// </summary>
    public virtual bool CanDecline(PathFigure figure)
    {
        if (figure.copj() <= 1 || !figure.copl())
        {
            return true;
        }
        this.CloseFigure();
        return true;
    }

    /// <summary>
    /// Counts the piece by reading dpbm and writing it back plus one. It then offsets the polyline
    /// by the part's distance (dpbb().cgrq()) and adds the result to the current figure when it is
    /// not null.
    /// </summary>
    public virtual bool CanHandle(PathShape3 path)
    {
        OutlineState current = this.state;
        int count = current.dpbm();
        current.dpaz(count + 1);
        PathShape3 offsetPath = this.OffsetPolyline(path, this.state.dpbb().cgrq());
        if (offsetPath != null)
        {
            this.state.dpba().copk().Add(offsetPath);
        }
        return true;
    }

    /// <summary>
    /// Works like CanHandle for a curve: every offset segment that OffsetCurve returns is added to
    /// the current figure.
    /// </summary>
    public virtual bool CanProcess(BezierSegment2 curve)
    {
        OutlineState current = this.state;
        int count = current.dpbm();
        current.dpaz(count + 1);
        foreach (BezierSegment2 segment in this.OffsetCurve(curve, this.state.dpbb().cgrq()))
        {
            this.state.dpba().copk().Add(segment);
        }
        return true;
    }

    /// <summary>
    /// Picks one of four joins. The choice depends on whether the figure's first piece is a
    /// polyline (dpbg) and whether its last piece is a polyline (dpbf).
    /// </summary>
    private void CloseFigure()
    {
        if (this.state.dpbg())
        {
            this.CloseFromLine();
            return;
        }
        this.CloseFromCurve();
    }

    private void CloseFromLine()
    {
        if (this.state.dpbf())
        {
            this.JoinLineToLine();
            return;
        }
        this.JoinCurveToLine();
    }

    private void CloseFromCurve()
    {
        if (this.state.dpbf())
        {
            this.JoinLineToCurve();
            return;
        }
        this.JoinCurveToCurve();
    }

    /// <summary>
    /// Intersects the first curve (dpbj) with the last one (dpbi). When CurveIntersector reports
    /// dqlu, HandleDisjointCurves bridges the gap instead; otherwise both trimmed point lists
    /// replace the stored ones.
    /// </summary>
    private void JoinCurveToCurve()
    {
        IntersectionResult result = CurveIntersector.ComputeCurveJoin(this.state.dpbj(), this.state.dpbi(), true);
        if (result.dqlu())
        {
            this.HandleDisjointCurves(result, this.state.dpbj(), this.state.dpbi(), true);
            return;
        }
        BezierPointList first = result.dqlp();
        BezierPointList second = result.dqlq();
        this.state.dpba(first);
        this.state.dpaz(second);
    }

    /// <summary>
    /// Clips the start of the first curve against the last polyline and stores the clipped list.
    /// </summary>
    private void JoinLineToCurve()
    {
        BezierPointList clipped = CurveIntersector.ClipCurveEnd((PathShape3)this.state.dpbe(), this.state.dpbj(), false);
        this.state.dpba(clipped);
    }

    /// <summary>
    /// Clips the end of the last curve against the first polyline and stores the clipped list.
    /// </summary>
    private void JoinCurveToLine()
    {
        BezierPointList clipped = CurveIntersector.ClipCurveEnd(this.state.dpbh(), this.state.dpbi(), true);
        this.state.dpaz(clipped);
    }

    /// <summary>
    /// Moves the start of the first polyline and the end of the last polyline to the point
    /// LineSegment3.dbkb finds between the first polyline's first edge and the last polyline's last
    /// edge. Nothing changes when either polyline has fewer than two points or dbkb finds no point.
    /// </summary>
    private void JoinLineToLine()
    {
        if (this.state.dpbh().dwdj().dmcv() < 2 || ((PathShape3)this.state.dpbe()).dwdj().dmcv() < 2)
        {
            return;
        }
        PathShape3 last = (PathShape3)this.state.dpbe();
        LineSegment3 firstLine = new LineSegment3(this.state.dpbh().dwdj()[0], this.state.dpbh().dwdj()[1]);
        LineSegment3 lastLine = new LineSegment3(last.dwdj()[last.dwdj().dmcv() - 2], last.dwdj()[last.dwdj().dmcv() - 1]);
        PointF[] intersection = new PointF[]
        {
            PointF.Empty
        };
        if (LineSegment3.dbkb(firstLine, lastLine, intersection, true))
        {
            this.state.dpbh().dwdj()[0] = intersection[0];
            ((PathShape3)this.state.dpbe()).dwdj()[last.dwdj().dmcv() - 1] = intersection[0];
        }
    }

    /// <summary>
    /// Offsets a polyline by distance according to its point count. One point is moved, two points
    /// become one shifted segment, and more points are shifted edge by edge and rejoined. The
    /// result is then joined to the previous piece and recorded by ApplyOffsetResult; an empty
    /// polyline is returned as it is and is not recorded.
    /// </summary>
    internal virtual PathShape3 OffsetPolyline(PathShape3 path, float distance)
    {
        int count = path.dwdj().dmcv();
        if (count < 1)
        {
            return path;
        }
        PathShape3 result;
        switch (count)
        {
            case 1:
                result = this.OffsetSinglePoint(path);
                break;
            case 2:
                result = this.OffsetSegment(path, distance);
                break;
            default:
                result = this.OffsetMultiSegment(path, count, distance);
                break;
        }
        this.ApplyOffsetResult(path, result);
        return result;
    }

    /// <summary>
    /// Moves the lone point by the gap between the end of the previous piece (dpbe) and the end of
    /// dpbd. Each end is the last point of a polyline or eeua of a curve. Example: dpbd ending at
    /// (5,5) and dpbe ending at (3,4) move (10,10) to (8,9). With no previous piece, previous stays
    /// (0,0), so the point moves by minus the dpbd end.
    /// </summary>
    private PathShape3 OffsetSinglePoint(PathShape3 path)
    {
        PointF current = PointF.Empty;
        PointF previous = PointF.Empty;
        if (this.state.dpbd() is BezierSegment2)
        {
            current = ((BezierSegment2)this.state.dpbd()).eeua();
            BezierSegment2 previousCurve = this.state.dpbe() as BezierSegment2;
            if (previousCurve != null)
            {
                previous = previousCurve.eeua();
            }
        }
        else if (this.state.dpbd() is PathShape3)
        {
            PathShape3 currentPath = (PathShape3)this.state.dpbd();
            current = currentPath.dwdj()[currentPath.dwdj().dmcv() - 1];
            PathShape3 previousPath = this.state.dpbe() as PathShape3;
            if (previousPath != null)
            {
                previous = previousPath.dwdj()[previousPath.dwdj().dmcv() - 1];
            }
        }
        float dx = previous.X - current.X;
        float dy = previous.Y - current.Y;
        PointF point = path.dwdj()[0];
        PointF moved = new PointF(point.X + dx, point.Y + dy);
        return new PathShape3(new PointF[]
        {
            moved
        }, false);
    }

    /// <summary>
    /// Shifts a two-point segment sideways by distance, with the sign ShouldFlip picks for its
    /// direction. It returns the points where the shifted line crosses the lines dbkd builds
    /// through each original endpoint.
    /// </summary>
    internal virtual PathShape3 OffsetSegment(PathShape3 path, float distance)
    {
        PointF[] intersection = new PointF[]
        {
            PointF.Empty
        };
        LineSegment3 line = new LineSegment3(path.dwdj()[0], path.dwdj()[1]);
        if (this.ShouldFlip(path.dwdj()[0], path.dwdj()[1]))
        {
            distance *= -1f;
        }
        LineSegment3 shifted = line.dbkc(distance);
        LineSegment3 startNormal = line.dbkd(path.dwdj()[0]);
        LineSegment3 endNormal = line.dbkd(path.dwdj()[1]);
        PointF[] points = new PointF[]
        {
            PointF.Empty,
            PointF.Empty
        };
        LineSegment3.dbkb(shifted, startNormal, intersection);
        points[0] = intersection[0];
        LineSegment3.dbkb(shifted, endNormal, intersection);
        points[1] = intersection[0];
        return new PathShape3(points, false);
    }

    /// <summary>
    /// Treats the polyline as closed when the state's dpbk says so or when its first and last
    /// points coincide (evje); in that second case the duplicate last point is dropped. The closed
    /// flag is passed to the state only after JoinOffsetEdges has run.
    /// </summary>
    private PathShape3 OffsetMultiSegment(PathShape3 path, int count, float distance)
    {
        bool closed = this.state.dpbk();
        if (GeometryHelper3.evje(path.dwdj()[0], path.dwdj()[count - 1]))
        {
            count--;
            closed = true;
        }
        List<LineSegment3> edges = new List<LineSegment3>(count);
        this.BuildOffsetEdges(path, edges, count, distance);
        PathShape3 result = new PathShape3(this.JoinOffsetEdges(path, edges, distance), false);
        this.state.dpaz(closed);
        return result;
    }

    /// <summary>
    /// Builds count shifted edges: edge i runs from point i to point i+1, and the last one wraps
    /// back to point 0. Each edge is shifted by distance with the sign ShouldFlip picks for its
    /// direction.
    /// </summary>
    private void BuildOffsetEdges(PathShape3 path, IList<LineSegment3> edges, int count, float distance)
    {
        for (int i = 0; i < count; i++)
        {
            bool isLast = i == count - 1;
            LineSegment3 edge = new LineSegment3(path.dwdj()[i], path.dwdj()[isLast ? 0 : (i + 1)]);
            bool flip = this.ShouldFlip(path.dwdj()[i], path.dwdj()[isLast ? 0 : (i + 1)]);
            float shift = distance;
            if (flip)
            {
                shift *= -1f;
            }
            edges.Add(edge.dbkc(shift));
        }
    }

    /// <summary>
    /// Turns shifted edges back into points. Each corner point next is where edge i meets edge
    /// next, and FixParallelEdges supplies the point when they do not meet. For an open run, the
    /// first point is the start of edge 0 and the last is the end of edge count-2, both from
    /// ComputeJoinPoints, so the wrap edge is not used. Example with 3 edges: points[0] comes from
    /// edge 0's start, points[1] from edges 0 and 1, and points[2] from edge 1's end. For a closed
    /// figure with dpbn equal to 1, the loop runs to the end and points[0] becomes the meeting of
    /// the last and first edges.
    /// </summary>
    internal virtual PointF[] JoinOffsetEdges(PathShape3 path, IList<LineSegment3> edges, float distance)
    {
        int count = edges.Count;
        PointF[] points = new PointF[count];
        PointF[] intersection = new PointF[]
        {
            PointF.Empty
        };
        for (int i = 0; i < edges.Count; i++)
        {
            int next = (i == edges.Count - 1) ? 0 : (i + 1);
            PointF[] endPoints = ComputeJoinPoints(path, i, edges[i]);
            bool singleClosed = this.CurrentState().dpbk() && this.CurrentState().dpbn() == 1;
            bool intersects = LineSegment3.dbkb(edges[i], edges[next], intersection, true);
            if (!intersects)
            {
                this.FixParallelEdges(path, distance, edges, i, intersection);
            }
            points[next] = intersection[0];
            if (i == 0)
            {
                points[0] = endPoints[0];
            }
            if (i == count - 2 && !singleClosed)
            {
                points[count - 1] = endPoints[1];
                break;
            }
        }
        return points;
    }

    /// <summary>
    /// Returns where edge crosses the lines that dbkd builds, at the start and at the end, from the
    /// original segment running from point index to index+1. That segment wraps to point 0 when
    /// index is the polyline's last point.
    /// </summary>
    internal static PointF[] ComputeJoinPoints(PathShape3 path, int index, LineSegment3 edge)
    {
        PointF[] intersection = new PointF[]
        {
            PointF.Empty
        };
        PointF[] result = new PointF[2];
        bool isLast = index == path.dwdj().dmcv() - 1;
        PointF start = path.dwdj()[index];
        PointF end = path.dwdj()[isLast ? 0 : (index + 1)];
        LineSegment3 startNormal = new LineSegment3(start, end).dbkd(start);
        LineSegment3 endNormal = new LineSegment3(start, end).dbkd(end);
        LineSegment3.dbkb(edge, startNormal, intersection);
        result[0] = intersection[0];
        LineSegment3.dbkb(edge, endNormal, intersection);
        result[1] = intersection[0];
        return result;
    }

    /// <summary>
    /// Fallback for edges that do not meet. Edge index is shifted by distance, with the sign
    /// opposite to ShouldFlip's choice, and turned by dbkd at the original point. That line is
    /// shifted again, and its crossing with edge index is written into intersection.
    /// </summary>
    private void FixParallelEdges(PathShape3 path, float distance, IList<LineSegment3> edges, int index, PointF[] intersection)
    {
        bool isLast = index == path.dwdj().dmcv() - 1;
        bool flip = this.ShouldFlip(path.dwdj()[index], path.dwdj()[isLast ? 0 : (index + 1)]);
        float shift = distance;
        if (!flip)
        {
            shift *= -1f;
        }
        LineSegment3 normal = edges[index].dbkc(shift).dbkd(path.dwdj()[index]);
        LineSegment3.dbkb(edges[index], normal.dbkc(shift), intersection);
    }

    /// <summary>
    /// Offsets each piece of the curve's point list in place and removes self-intersections. It
    /// then joins the list to the previous piece and wraps each piece as a BezierSegment2, which is
    /// recorded in the state.
    /// </summary>
    internal BezierSegment2[] OffsetCurve(BezierSegment2 curve, float distance)
    {
        BezierPointList points = curve.eetw();
        for (int i = 0; i < points.dmbe(); i++)
        {
            this.OffsetCurvePoint(points, i, distance);
        }
        CurveIntersector.RemoveSelfIntersections(points);
        points = this.JoinWithPrevious(points);
        return this.CreateSegments(curve, points);
    }

    /// <summary>
    /// Moves a piece's start and end sideways, each by distance signed by ShouldFlip for that
    /// side's direction. The start moves along the line dbkd builds at it from the start-to-control
    /// line, and the end likewise from the end-to-control line. The new control point comes from
    /// ComputeControlPoint, and all three points are written back into points.
    /// </summary>
    private void OffsetCurvePoint(BezierPointList points, int index, float distance)
    {
        PointF point = points.aoec(index);
        PointF control = points.aoed(index);
        PointF next = points.aoee(index);
        LineSegment3 firstLine = new LineSegment3(point, control);
        LineSegment3 secondLine = new LineSegment3(next, control);
        LineSegment3 firstNormal = firstLine.dbkd(point);
        LineSegment3 secondNormal = secondLine.dbkd(next);
        PointF[] result = new PointF[]
        {
            PointF.Empty
        };
        float shift = distance;
        if (this.ShouldFlip(point, control))
        {
            shift *= -1f;
        }
        firstNormal.dbkb(point, shift, result);
        PointF shiftedPoint = result[0];
        shift = distance;
        if (this.ShouldFlip(control, next))
        {
            shift *= -1f;
        }
        secondNormal.dbkb(next, shift, result);
        PointF shiftedNext = result[0];
        PointF shiftedControl = ComputeControlPoint(points, index, firstLine, secondLine, shiftedPoint, shiftedNext);
        points.aoec(index, shiftedPoint);
        points.aoee(index, shiftedNext);
        points.aoed(index, shiftedControl);
    }

    /// <summary>
    /// When the two control lines intersect (dbkb), the new control point lies where the line dbke
    /// draws from firstLine through shiftedPoint meets the dbkd line at the old control point.
    /// Otherwise it is where the lines dbke draws through shiftedPoint and shiftedNext meet.
    /// </summary>
    private static PointF ComputeControlPoint(BezierPointList points, int index, LineSegment3 firstLine, LineSegment3 secondLine, PointF shiftedPoint, PointF shiftedNext)
    {
        PointF[] result = new PointF[]
        {
            PointF.Empty
        };
        bool intersects = LineSegment3.dbkb(firstLine, secondLine);
        LineSegment3 parallel = firstLine.dbke(shiftedPoint);
        if (intersects)
        {
            LineSegment3 normal = firstLine.dbkd(points.aoed(index));
            LineSegment3.dbkb(parallel, normal, result);
        }
        else
        {
            LineSegment3 secondParallel = secondLine.dbke(shiftedNext);
            LineSegment3.dbkb(parallel, secondParallel, result);
        }
        return result[0];
    }

    /// <summary>
    /// A figure's first piece, with no previous piece (dpbe), is returned as it is. Later pieces
    /// are joined to the previous polyline or curve, as dpbf selects.
    /// </summary>
    private BezierPointList JoinWithPrevious(BezierPointList points)
    {
        if (this.state.dpbe() != null)
        {
            points = (this.state.dpbf() ? this.JoinCurveWithPreviousLine(points) : this.JoinCurveWithPreviousCurve(points));
        }
        return points;
    }

    /// <summary>
    /// Joins the curve to the previous curve (dpbi). When the pieces meet, the trimmed previous
    /// list is stored with the end of its last piece set to the start of the trimmed current list's
    /// last piece. Then points is emptied and refilled from the trimmed list, walking from the last
    /// index down. When they do not meet, HandleDisjointCurves adds a bridge and points is returned
    /// unchanged.
    /// </summary>
    private BezierPointList JoinCurveWithPreviousCurve(BezierPointList points)
    {
        IntersectionResult result = CurveIntersector.ComputeCurveJoin(this.state.dpbi(), points, false);
        if (result.dqlu())
        {
            this.HandleDisjointCurves(result, this.state.dpbi(), points, false);
        }
        else
        {
            BezierPointList previous = result.dqlp();
            BezierPointList current = result.dqlq();
            previous.aoee(previous.dmbe() - 1, current.aoec(current.dmbe() - 1));
            this.state.dpaz(previous);
            points.dmbd();
            for (int i = current.dmbe() - 1; i >= 0; i--)
            {
                points.aoec(current, i);
            }
        }
        return points;
    }

    /// <summary>
    /// Bridges two curve ends that do not meet. If the reported point (dqlt) lies ahead of both
    /// ends and is closer to second's end than second.aoec(), that point is added to the figure; if
    /// it is farther, SetBridgePoints adds a bridge. Otherwise the midpoint of the two ends' second
    /// points is added; for example, (0,0) and (4,2) give (2,1).
    /// </summary>
    private void HandleDisjointCurves(IntersectionResult result, BezierPointList first, BezierPointList second, bool atEnd)
    {
        if (!result.dqlu())
        {
            return;
        }
        PointF[] firstEnds = CurveIntersector.GetEndPoints(first, atEnd);
        PointF[] secondEnds = CurveIntersector.GetEndPoints(second, !atEnd);
        PointF intersection = result.dqlt();
        if (LiesAheadOfBoth(intersection, firstEnds, secondEnds))
        {
            float distance = GeometryHelper3.evjc(secondEnds[0], intersection);
            float width = second.aoec();
            if (distance < width)
            {
                this.state.dpba().copg(new PointF[]
                {
                    intersection
                }, false);
                return;
            }
            this.SetBridgePoints(firstEnds, secondEnds, intersection, distance, width, atEnd);
            return;
        }
        float midX = firstEnds[1].X + (secondEnds[1].X - firstEnds[1].X) / 2f;
        float midY = firstEnds[1].Y + (secondEnds[1].Y - firstEnds[1].Y) / 2f;
        this.state.dpba().copg(new PointF[]
        {
            new PointF(midX, midY)
        }, false);
    }

    /// <summary>
    /// The bridge is limited to the smaller of distance and width. When either bridge point comes
    /// back as PointF.Empty, a single point is added: the intersection itself, or, when distance
    /// exceeds width, a point limit away along secondLine from one of second's end points. The sign
    /// of that step depends on whether the intersection lies left of that end point in X. Otherwise
    /// four points are added: first's end, both bridge points and second's end.
    /// </summary>
    private void SetBridgePoints(PointF[] firstEnds, PointF[] secondEnds, PointF intersection, float distance, float width, bool atEnd)
    {
        float limit = distance > width ? width : distance;
        LineSegment3 firstLine = new LineSegment3(firstEnds[0], firstEnds[1]);
        LineSegment3 secondLine = new LineSegment3(secondEnds[0], secondEnds[1]);
        PointF firstBridge = ComputeBridgePoint(firstLine, firstEnds[1], secondEnds[1], intersection, limit);
        PointF secondBridge = ComputeBridgePoint(secondLine, secondEnds[1], firstEnds[1], intersection, limit);
        if (firstBridge == PointF.Empty || secondBridge == PointF.Empty)
        {
            PointF point = intersection;
            if (distance > width)
            {
                bool before = point.X < (atEnd ? secondEnds[0].X : secondEnds[1].X);
                PointF[] result = new PointF[]
                {
                    PointF.Empty
                };
                secondLine.dbkb(atEnd ? secondEnds[0] : secondEnds[1], before ? (-limit) : limit, result);
                point = result[0];
            }
            this.state.dpba().copg(new PointF[]
            {
                point
            }, false);
            return;
        }
        this.state.dpba().coph(new PointF[]
        {
            firstEnds[1],
            firstBridge,
            secondBridge,
            secondEnds[1]
        });
    }

    private static bool LiesAheadOfBoth(PointF point, PointF[] firstEnds, PointF[] secondEnds)
    {
        bool first = LiesAhead(firstEnds, point);
        return LiesAhead(secondEnds, point) & first;
    }

    /// <summary>
    /// Compares the signs of ends[0]-to-ends[1] and ends[0]-to-point on each axis; an axis passes
    /// when the signs match or either one is zero. Example: for ends (0,0) to (2,3), point (5,1)
    /// passes and point (-1,4) fails on X.
    /// </summary>
    private static bool LiesAhead(PointF[] ends, PointF point)
    {
        PointF direction = SignVector(ends[0], ends[1]);
        PointF toPoint = SignVector(ends[0], point);
        return (direction.X == toPoint.X || direction.X == 0f || toPoint.X == 0f) && (direction.Y == toPoint.Y || direction.Y == 0f || toPoint.Y == 0f);
    }

    /// <summary>
    /// Returns the sign of from minus to on each axis, each being -1, 0 or 1.
    /// </summary>
    private static PointF SignVector(PointF from, PointF to)
    {
        int signX = Math.Sign(from.X - to.X);
        int signY = Math.Sign(from.Y - to.Y);
        return new PointF((float)signX, (float)signY);
    }

    /// <summary>
    /// Finds a point on line at a computed distance from intersection, or returns PointF.Empty when
    /// that distance is not positive. Example: toEnd 5, toOther 5, between 2 and limit 3 give
    /// reduced -1 and offset 5*11/8 = 6.875; that exceeds toEnd, so 1.875 is used. The direction
    /// sign comes from intersection minus end on Y, or on X when the Y values are equal.
    /// </summary>
    private static PointF ComputeBridgePoint(LineSegment3 line, PointF end, PointF otherEnd, PointF intersection, float limit)
    {
        float toEnd = GeometryHelper3.evjc(intersection, end);
        float toOther = GeometryHelper3.evjc(intersection, otherEnd);
        float between = GeometryHelper3.evjc(otherEnd, end);
        float reduced = limit - between * 2f;
        float offset = toEnd * (toEnd + toOther - reduced) / (toEnd - between + toOther);
        if (offset > 0f)
        {
            if (offset > toEnd)
            {
                offset -= toEnd;
            }
            PointF[] result = new PointF[1];
            int sign = Math.Sign(intersection.Y - end.Y);
            sign = (sign == 0) ? Math.Sign(intersection.X - end.X) : sign;
            line.dbkb(intersection, -sign * offset, result);
            return result[0];
        }
        return PointF.Empty;
    }

    /// <summary>
    /// Clips the curve's start against the previous polyline and rebuilds points from the clipped
    /// list, last index first.
    /// </summary>
    private BezierPointList JoinCurveWithPreviousLine(BezierPointList points)
    {
        BezierPointList clipped = CurveIntersector.ClipCurveEnd((PathShape3)this.state.dpbe(), points, false);
        points.dmbd();
        for (int i = clipped.dmbe() - 1; i >= 0; i--)
        {
            points.aoec(clipped, i);
        }
        return points;
    }

    /// <summary>
    /// Joins a new offset polyline to the previous piece. A previous polyline is joined through
    /// CurveIntersector.JoinClosedPath, and a previous curve has its end clipped against the new
    /// polyline and is stored back. Recording offsetPath with its source comes after these joins,
    /// which read the previous piece from the state.
    /// </summary>
    internal virtual void ApplyOffsetResult(PathShape3 source, PathShape3 offsetPath)
    {
        if (this.state.dpbe() != null)
        {
            if (this.state.dpbf())
            {
                CurveIntersector.JoinClosedPath(offsetPath, (PathShape3)this.state.dpbe());
            }
            else
            {
                BezierPointList clipped = CurveIntersector.ClipCurveEnd(offsetPath, this.state.dpbi(), true);
                this.state.dpaz(clipped);
                this.state.dpaz();
            }
        }
        this.state.dpaz(offsetPath, source);
    }

    /// <summary>
    /// Wraps each piece index of points as a BezierSegment2, then records the list, the segments
    /// and the original curve in the state.
    /// </summary>
    private BezierSegment2[] CreateSegments(BezierSegment2 curve, BezierPointList points)
    {
        BezierSegment2[] segments = new BezierSegment2[points.dmbe()];
        for (int i = 0; i < segments.Length; i++)
        {
            segments[i] = new BezierSegment2(points, i);
        }
        this.state.dpaz(points, segments, curve);
        return segments;
    }

    /// <summary>
    /// Chooses the offset sign from a direction, reversing it first when the state flag dpbl is
    /// set. A direction with dx near 0 (per evjb) flips when dy &lt; 0, and any other flips when dx
    /// &gt; 0. Example: (0,0) to (5,1) flips, (0,0) to (-5,1) does not, and (0,0) to (0,-3) flips.
    /// </summary>
    private bool ShouldFlip(PointF from, PointF to)
    {
        float dx = to.X - from.X;
        float dy = to.Y - from.Y;
        if (this.state.dpbl())
        {
            dx *= -1f;
            dy *= -1f;
        }
        if (GeometryHelper3.evjb(dx, 0f))
        {
            return dy < 0f;
        }
        return dx > 0f;
    }

    /// <summary>
    /// Reads the pen's float array as pairs of positions across the pen width and makes one part
    /// per pair. Length is the pair's span times the width, and offset is the pair's midpoint
    /// measured from the pen's centre. Example: width 10 and [0, 0.3, 0.7, 1] give (3, -3.5) and
    /// (3, 3.5). Returns null for fewer than two values or for any value outside 0 to 1 or smaller
    /// than the one before; an odd trailing value is ignored.
    /// </summary>
    private static DashPart[] CreateDashParts(NodeWriter2 pen)
    {
        int count = pen.ceel().Length / 2;
        if (count == 0)
        {
            return null;
        }
        DashPart[] parts = new DashPart[count];
        float previous = 0f;
        float halfWidth = pen.ceea() / 2f;
        bool inDash = false;
        int index = 0;
        for (int i = 0; i < pen.ceel().Length; i++)
        {
            float value = pen.ceel()[i];
            if (value < 0f || value > 1f || value < previous)
            {
                return null;
            }
            if (inDash)
            {
                float length = (value - previous) * pen.ceea();
                float offset = pen.ceea() * (value + previous) / 2f - halfWidth;
                parts[index] = new DashPart(length, offset);
                index++;
                inDash = false;
            }
            else
            {
                inDash = true;
            }
            previous = value;
        }
        return parts;
    }

    internal OutlineState CurrentState()
    {
        return this.state;
    }

    internal void SetState(OutlineState value)
    {
        this.state = value;
    }

    internal List<DrawingShape> GetOutputPaths()
    {
        return this.outputPaths;
    }

    internal void SetOutputPaths(List<DrawingShape> value)
    {
        this.outputPaths = value;
    }
}
