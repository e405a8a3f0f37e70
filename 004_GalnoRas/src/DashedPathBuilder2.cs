/*
 * Turns a stroked shape whose pen carries a compound array into one offset path per stripe.
 * AddDashedSegments passes the shape through unchanged when its pen cannot be split; otherwise
 * GetDashOffsets yields a width and center offset per stripe, and CreateSegmentPaths builds that
 * stripe's paths. For each build a new PageLayout2 is stored in state, and the shape's geometry
 * calls back into this object through ygj, so the Visit methods offset each line or curve piece
 * and RebuildAfterChange joins figure ends. Each offset piece is joined to the previous one held
 * as the state's pending item, so results depend on the order in which ygj delivers the pieces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Splits stroked shapes drawn with a compound pen into separate offset paths.
/// </summary>
internal class DashedPathBuilder2 : IAnnotationSink
{
    /// <summary>
    /// Holds the list that CreateSegmentPaths returns; a new list is installed on each call, so a
    /// list already returned is not written by later builds.
    /// </summary>
    private List<AnnotationShape> resultPaths;
    /// <summary>
    /// The traversal state read by every Visit and join method; CreateSegmentPaths and
    /// CreateSegmentPath each replace it, so one instance cannot run two builds at the same time.
    /// </summary>
    private PageLayout2 state;

    internal static readonly float[] EmptyDashes = new float[0];

    /// <summary>
    /// Adds the offset paths of the specified shape to the list.
    /// </summary>
    /// <param name="paths">The target list.</param>
    /// <param name="shape">The shape.</param>
    public virtual void AddStrokeSegments(List<AnnotationShape> paths, AnnotationShape shape)
    {
        // Works on a new builder so that this instance's state and resultPaths fields are left as
        // they were.
        new DashedPathBuilder2().AddDashedSegments(paths, shape);
    }

    /// <summary>
    /// Create stroke path for the specified path
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="penInfo">The offset of the stroke.</param>
    /// <returns>The offset shape.</returns>
    [MarkerAttribute2(false)]
    public static AnnotationShape CreateDashedPath(AnnotationShape path, float penInfo)
    {
        // The FloatSize holds a stripe width and a center offset, in the order GetDashOffsets
        // builds them, so this strokes a width of 1 shifted by penInfo; the Visit methods read the
        // offset back as GetSource().Height().
        return new DashedPathBuilder2().CreateSegmentPath(path, new FloatSize(1f, penInfo));
    }

    /// <summary>
    /// Adds the shape itself or one offset path for every stripe of its compound pen.
    /// </summary>
    /// <param name="input">The target list.</param>
    /// <param name="pen">The shape.</param>
    internal void AddDashedSegments(List<AnnotationShape> input, AnnotationShape pen)
    {
        // The shape is added as it is, unsplit, when it has no pen, the pen is inset-aligned, the
        // compound array fails GeometryHelpers.IsValidParameters, the pen draws round-capped dots,
        // or GetDashOffsets rejects the array.
        if (pen.GetStyle() == null || pen.GetStyle().Alignment() == PenAlignment.Inset)
        {
            input.Add(pen);
        }
        else if (!GeometryHelpers.IsValidParameters(pen.GetStyle().CompoundArray()))
        {
            input.Add(pen);
        }
        else if (pen.GetStyle().DashStyle() == DashStyle.Dot && pen.GetStyle().DashCap() == DashCap.Round)
        {
            input.Add(pen);
        }
        else
        {
            // One entry per stripe; for example a width of 10 with compound array [0, 0.25, 0.75,
            // 1] gives two stripes of width 2.5 at center offsets -3.75 and 3.75.
            FloatSize[] a = GetDashOffsets(pen.GetStyle());
            if (a == null)
            {
                input.Add(pen);
            }
            else
            {
                int i = input.Count + a.Length;
                ListHelpers.RemoveItemAt(input, i);
                FloatSize[] array = a;
                foreach (FloatSize offset in array)
                {
                    // Each stripe is built on its own and its whole result list appended, so the
                    // target list gains the stripes in compound-array order.
                    ListHelpers.AppendList(input, CreateSegmentPaths(pen, offset));
                }
            }
        }
    }

    /// <summary>
    /// Create path group on the specified graphics path and pen info.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="offset">The pen information.</param>
    /// <returns>List&lt;AnnotationShape&gt;.</returns>
    [MarkerAttribute2(false)]
    internal virtual List<AnnotationShape> CreateSegmentPaths(AnnotationShape path, FloatSize offset)
    {
        try
        {
            // A fresh state and result list are installed before the traversal so nothing carries
            // over from an earlier stripe.
            PageLayout2 layout = new PageLayout2(path, offset);
            SetState(layout);
            List<AnnotationShape> pens = new List<AnnotationShape>();
            SetResultPaths(pens);
            path.GetGeometry().ygj(this);
            // CreateSegmentPath installs yet another state and walks the geometry a second time;
            // its shape is appended after anything already in the list.
            GetResultPaths().Add(CreateSegmentPath(path, offset));
            return GetResultPaths();
        }
        catch
        {
            // Any exception during the build, from the traversal or the offset geometry, yields a
            // list holding one default-constructed AnnotationShape instead of partial results.
            return new List<AnnotationShape>
            {
                new AnnotationShape()
            };
        }
    }

    /// <summary>
    /// Create stroke path having the specified path and offset.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="penInfo">The pen information.</param>
    /// <returns>The offset shape.</returns>
    [MarkerAttribute3]
    internal virtual AnnotationShape CreateSegmentPath(AnnotationShape path, FloatSize penInfo)
    {
        // The stripe is rebuilt on a new state; after the traversal the state's frame container
        // holds the assembled offset shape.
        state = new PageLayout2(path, penInfo);
        path.GetGeometry().ygj(this);
        AnnotationShape pen = state.GetFrameContainer();
        // A stripe thinner than 1 is replaced by an outline of its own stroke from
        // PathRouter.BuildOffsetPath, filled with the pen's brush, so it is drawn as a filled area
        // instead of a thin line.
        if (pen.GetStyle().Width() < 1f)
        {
            Brush2 brush = pen.GetStyle().Brush();
            pen = new AnnotationShape(PathRouter.BuildOffsetPath(pen.GetGeometry(), pen.GetStyle()));
            pen.SetFill(brush);
        }
        return pen;
    }

    public virtual void Visit(PathFigure figure)
    {
        state.LoadElements(figure);
    }

    public virtual void RebuildAfterChange(PathFigure figure)
    {
        // Ends are joined only when figure.bbvs() exceeds 1 and figure.bbvu() is true; otherwise
        // the figure is left as built.
        if (figure.bbvs() <= 1 || !figure.bbvu())
        {
            return;
        }
        ConnectFigureEnds();
    }

    public virtual void Visit(PointPath segment)
    {
        PageLayout2 layout = state;
        int stateCode = layout.GetStateCode();
        // Counts each visited segment on the state before the segment is offset.
        layout.SetStateCode(stateCode + 1);
        // Line pieces are offset by the stripe's center offset, carried as the source's Height.
        PointPath pen = OffsetPointPath(segment, state.GetSource().Height());
        if (pen != null)
        {
            state.GetElements().bbvt().Add(pen);
        }
    }

    public virtual void Visit(BezierSegment segment)
    {
        PageLayout2 layout = state;
        int stateCode = layout.GetStateCode();
        layout.SetStateCode(stateCode + 1);
        // A curve may come back as several segments; all are added in order.
        BezierSegment[] array = SplitCurveByDashes(segment, state.GetSource().Height());
        int i = 0;
        while (i < array.Length)
        {
            BezierSegment item = array[i];
            state.GetElements().bbvt().Add(item);
            i++;
        }
    }

    private void ConnectFigureEnds()
    {
        // Chooses one of four joins for the figure's closing corner: with a snapshot, a dirty
        // state joins two point paths and a clean one links the snapshot to the current mark;
        // without a snapshot, a dirty state links the pending point path to the last mark and a
        // clean one joins two curves.
        if (state.GetHasSnapshot())
        {
            ConnectWithSnapshot();
        }
        else
        {
            ConnectWithoutSnapshot();
        }
    }

    private void ConnectWithSnapshot()
    {
        if (state.GetDirty())
        {
            JoinPointPathEnds();
        }
        else
        {
            ConnectSnapshotToCurrentMark();
        }
    }

    private void ConnectWithoutSnapshot()
    {
        if (state.GetDirty())
        {
            ConnectPendingToLastMark();
        }
        else
        {
            JoinCurveEnds();
        }
    }

    private void JoinCurveEnds()
    {
        // When the connector is highlighted, AddJoin adds a join at its position; otherwise its
        // primary part goes to the right marks and its secondary part to the marks.
        DrawingState connector = CurveClipper.BuildConnector(state.GetLastMark(), state.GetCurrentMark(), true);
        if (connector.Highlighted())
        {
            AddJoin(connector, state.GetLastMark(), state.GetCurrentMark(), true);
            return;
        }
        BezierPath primary = connector.Primary();
        BezierPath secondary = connector.Secondary();
        state.ApplyRightMarks(primary);
        state.ApplyMarks(secondary);
    }

    private void ConnectPendingToLastMark()
    {
        // The cast means a dirty state must hold a PointPath as its pending item, as
        // JoinPointPathEnds, FinishOffsetPath and ConnectCurveToPendingPath also assume; any other
        // type throws InvalidCastException.
        BezierPath path = CurveClipper.ComputeSidePath((PointPath)state.GetPendingState(), state.GetLastMark(), false);
        state.ApplyRightMarks(path);
    }

    private void ConnectSnapshotToCurrentMark()
    {
        BezierPath path = CurveClipper.ComputeSidePath(state.GetSnapshotPath(), state.GetCurrentMark(), true);
        state.ApplyMarks(path);
    }

    private void JoinPointPathEnds()
    {
        // Both paths need at least two points to form a first and a last line; shorter paths are
        // left as they are.
        if (state.GetSnapshotPath().GetPoints().GetCount() >= 2 && ((PointPath)state.GetPendingState()).GetPoints().GetCount() >= 2)
        {
            PointPath pen = (PointPath)state.GetPendingState();
            PointF point2 = state.GetSnapshotPath().GetPoints()[0];
            Line2 firstLine = new Line2(point2, state.GetSnapshotPath().GetPoints()[1]);
            PointF point4 = pen.GetPoints()[pen.GetPoints().GetCount() - 2];
            PointF point5 = pen.GetPoints()[pen.GetPoints().GetCount() - 1];
            Line2 lastLine = new Line2(point4, point5);
            PointF[] array = new PointF[1]
            {
                PointF.Empty
            };
            // Where the snapshot's first line and the pending path's last line meet, both ends are
            // moved onto that point, closing the figure with a sharp corner; if TryIntersect finds
            // no point the ends stay put.
            if (Line2.TryIntersect(firstLine, lastLine, array, true))
            {
                state.GetSnapshotPath().GetPoints()[0] = array[0];
                ((PointPath)state.GetPendingState()).GetPoints()[pen.GetPoints().GetCount() - 1] = array[0];
            }
        }
    }

    /// <summary>
    /// Create offset path for the origin path with the specified offset.
    /// </summary>
    /// <param name="resource">The source path.</param>
    /// <param name="offset">The offset from source path.</param>
    /// <returns>PointPath.</returns>
    internal virtual PointPath OffsetPointPath(PointPath resource, float offset)
    {
        int num = resource.GetPoints().GetCount();
        // An empty path comes back unchanged and skips FinishOffsetPath, so the pending item from
        // the previous piece stays in place.
        if (num < 1)
        {
            return resource;
        }
        // One point is shifted by the gap between two earlier piece ends, two points become one
        // offset line, and three or more become a mitred polyline.
        PointPath pen = num switch
        {
            1 => OffsetSinglePoint(resource),
            2 => CreateTwoPointOffset(resource, offset),
            _ => OffsetPolyline(resource, num, offset),
        };
        // Joins the new piece to the pending one and then makes it pending for the next piece.
        FinishOffsetPath(resource, pen);
        return pen;
    }

    /// <summary>
    /// Create path group with one point on the specified resource.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <returns>PointPath.</returns>
    private PointPath OffsetSinglePoint(PointPath resource)
    {
        PointF empty = PointF.Empty;
        PointF empty2 = PointF.Empty;
        // The shift is the vector from the current item's last point to the pending item's last
        // point, both read from the same kind of piece; a missing or other-typed item leaves its
        // point at (0, 0).
        if ((object)state.GetCurrentItem() is BezierSegment)
        {
            empty = ((BezierSegment)(object)state.GetCurrentItem()).EndPoint2();
            BezierSegment segment = state.GetPendingState() as BezierSegment;
            if (segment != null)
            {
                empty2 = segment.EndPoint2();
            }
        }
        else if ((object)state.GetCurrentItem() is PointPath)
        {
            PointPath current = (PointPath)(object)state.GetCurrentItem();
            empty = current.GetPoints()[current.GetPoints().GetCount() - 1];
            PointPath pen = state.GetPendingState() as PointPath;
            if (pen != null)
            {
                empty2 = pen.GetPoints()[pen.GetPoints().GetCount() - 1];
            }
        }
        // For example, a current end of (5, 5) and a pending end of (5, 8) give a shift of (0, 3),
        // moving (10, 10) to (10, 13).
        float num = empty2.X - empty.X;
        float num2 = empty2.Y - empty.Y;
        PointF tuple = resource.GetPoints()[0];
        PointF item = new PointF(tuple.X + num, tuple.Y + num2);
        return new PointPath(
            new PointF[1]
            {
                item
            },
            false);
    }

    /// <summary>
    /// Create offset path group 2 points with the specified resource and offset.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>PointPath.</returns>
    internal virtual PointPath CreateTwoPointOffset(PointPath resource, float offset)
    {
        PointF[] array = new PointF[1]
        {
            PointF.Empty
        };
        Line2 source = new Line2(resource.GetPoints()[0], resource.GetPoints()[1]);
        // IsOffsetReversed flips the sign by segment direction, so an open segment from (0, 0) to
        // (10, 0) is offset by -offset.
        if (IsOffsetReversed(resource.GetPoints()[0], resource.GetPoints()[1]))
        {
            float num = offset * -1f;
            offset = num;
        }
        Line2 target = source.OffsetBy(offset);
        // The offset endpoints are where the offset line crosses the perpendiculars through the
        // original endpoints, so they sit square to the source ends.
        Line2 startPerpendicular = source.Perpendicular(resource.GetPoints()[0]);
        Line2 endPerpendicular = source.Perpendicular(resource.GetPoints()[1]);
        PointF[] array2 = new PointF[2]
        {
            PointF.Empty,
            PointF.Empty
        };
        Line2.Intersect(target, startPerpendicular, array);
        array2[0] = array[0];
        Line2.Intersect(target, endPerpendicular, array);
        array2[1] = array[0];
        return new PointPath(array2, false);
    }

    /// <summary>
    /// Create offset path group on the specified resource and offset.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <param name="limit">The limit.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>PointPath.</returns>
    private PointPath OffsetPolyline(PointPath resource, int limit, float offset)
    {
        bool locked = state.GetLocked();
        // A last point matching the first marks a closed ring; the duplicate is dropped so its
        // closing edge is not built twice, and locked is set.
        if (GeometryHelpers.AreApproximatelyEqual(resource.GetPoints()[0], resource.GetPoints()[limit - 1]))
        {
            limit--;
            locked = true;
        }
        List<Line2> list = new List<Line2>(limit);
        BuildOffsetLines(resource, list, limit, offset);
        // The state's locked flag is updated only after ComputeOffsetPoints runs, so that call
        // sees the value from before this path; once true it is never cleared here.
        PointPath result = new PointPath(ComputeOffsetPoints(resource, list, offset), false);
        state.SetLocked(locked);
        return result;
    }

    /// <summary>
    /// Creates the offset lines.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="data">The data.</param>
    /// <param name="count">The count.</param>
    /// <param name="offset">The offset.</param>
    private void BuildOffsetLines(PointPath path, IList<Line2> data, int count, float offset)
    {
        for (int i = 0; i < count; i++)
        {
            bool flag = i == count - 1;
            // The last line wraps from the last counted point back to point 0, so count points
            // give count lines; with three points the lines are 0-1, 1-2 and 2-0, each with its
            // own sign from its direction.
            Line2 item = new Line2(path.GetPoints()[i], path.GetPoints()[flag ? 0 : (i + 1)]);
            bool num = IsOffsetReversed(path.GetPoints()[i], path.GetPoints()[(!flag) ? (i + 1) : 0]);
            float num2 = offset;
            if (num)
            {
                num2 *= -1f;
            }
            data.Add(item.OffsetBy(num2));
        }
    }

    /// <summary>
    /// Creates the point group.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="index">The offset lines.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>array&lt;PointF&gt;.</returns>
    internal virtual PointF[] ComputeOffsetPoints(PointPath path, IList<Line2> index, float offset)
    {
        int count = index.Count;
        PointF[] array = new PointF[count];
        PointF[] array2 = new PointF[1]
        {
            PointF.Empty
        };
        for (int i = 0; i < index.Count; i++)
        {
            int num = ((i == index.Count - 1) ? 0 : (i + 1));
            PointF[] array3 = ComputeVertexOffsets(path, i, index[i]);
            // Only a locked state at page index 1 carries on to the wrap-around corner, replacing
            // point 0 with the mitre of the last and first lines; otherwise the path stays open.
            bool num2 = GetState().GetLocked() && GetState().GetPageIndex() == 1;
            bool num3 = Line2.TryIntersect(index[i], index[num], array2, true);
            if (!num3)
            {
                // Lines that TryIntersect cannot cross get a substitute point from
                // ComputeFallbackPoint, written into the same buffer.
                ComputeFallbackPoint(path, offset, index, i, array2);
            }
            array[num] = array2[0];
            if (i == 0)
            {
                // The first point is the square offset of the path start, not a mitre.
                array[0] = array3[0];
            }
            // For an open path the loop stops at line count - 2 and the last point is the square
            // offset of that line's end. With three lines, i = 0 writes point 1 as a mitre and
            // point 0 as the square start, and i = 1 writes point 2 as the square end and stops.
            if (i == count - 2 && !num2)
            {
                array[count - 1] = array3[1];
                break;
            }
        }
        return array;
    }

    /// <summary>
    /// Create point group have two value with the specified path, index, line count.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="index">The index.</param>
    /// <param name="offset">The line offset.</param>
    /// <returns>array&lt;PointF&gt;.</returns>
    internal static PointF[] ComputeVertexOffsets(PointPath path, int index, Line2 offset)
    {
        PointF[] array = new PointF[1]
        {
            PointF.Empty
        };
        PointF[] array2 = new PointF[2];
        // The edge after the last point wraps to point 0, matching BuildOffsetLines.
        bool isLast = index == path.GetPoints().GetCount() - 1;
        PointF point = path.GetPoints()[index];
        PointF point3 = path.GetPoints()[isLast ? 0 : (index + 1)];
        // Perpendiculars through the edge's two ends cut the offset line at the squared-off offset
        // endpoints, returned as [start, end].
        Line2 startLine = new Line2(point, point3).Perpendicular(point);
        Line2 endLine = new Line2(point, point3).Perpendicular(point3);
        Line2.Intersect(offset, startLine, array);
        array2[0] = array[0];
        Line2.Intersect(offset, endLine, array);
        array2[1] = array[0];
        return array2;
    }

    /// <summary>
    /// Computes the point used where two offset lines don't intersect.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="length">The length.</param>
    /// <param name="index">The offset lines.</param>
    /// <param name="count">The index of the line.</param>
    /// <param name="data">The data.</param>
    private void ComputeFallbackPoint(PointPath path, float length, IList<Line2> index, int count, PointF[] data)
    {
        bool num = count == path.GetPoints().GetCount() - 1;
        // The sign here is the reverse of the one BuildOffsetLines used for this line.
        bool num2 = IsOffsetReversed(path.GetPoints()[count], path.GetPoints()[num ? 0 : (count + 1)]);
        float num3 = length;
        if (!num2)
        {
            num3 *= -1f;
        }
        // A perpendicular through the line's start vertex is shifted by length, and where it
        // crosses offset line count becomes the substitute point.
        Line2 line = index[count].OffsetBy(num3).Perpendicular(path.GetPoints()[count]);
        Line2.Intersect(index[count], line.OffsetBy(num3), data);
    }

    /// <summary>
    /// Create offset segments for the specified curve.
    /// </summary>
    /// <param name="path">The curve.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>BezierSegment array.</returns>
    internal BezierSegment[] SplitCurveByDashes(BezierSegment path, float offset)
    {
        // The rows are offset in place, self-intersections are removed, and the result is joined
        // to the pending piece before segments are cut from it.
        BezierPath pointCenter = path.ToSegment();
        for (int i = 0; i < pointCenter.GetRowCount(); i++)
        {
            OffsetCurveSegment(pointCenter, i, offset);
        }
        CurveClipper.RemoveSelfIntersections(pointCenter);
        pointCenter = ConnectCurveToPending(pointCenter);
        return CreateSegments(path, pointCenter);
    }

    /// <summary>
    /// Offsets the curve segment with the specified path, index, offset.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="index">The index.</param>
    /// <param name="offset">The offset.</param>
    private void OffsetCurveSegment(BezierPath path, int index, float offset)
    {
        // A row holds a start, control and end point; start and end move along the perpendiculars
        // of their tangent lines toward the control point.
        PointF point = path.GetFirstPoint(index);
        PointF point2 = path.GetSecondPoint(index);
        PointF point3 = path.GetThirdPoint(index);
        PointF[] array = new PointF[1]
        {
            PointF.Empty
        };
        Line2 source = new Line2(point, point2);
        Line2 source2 = new Line2(point3, point2);
        float length = offset;
        // Each end takes its sign from the direction of its own tangent, start to control and
        // control to end.
        if (IsOffsetReversed(point, point2))
        {
            length *= -1f;
        }
        source.Perpendicular(point).OffsetPoint(point, length, array);
        PointF result = array[0];
        length = offset;
        if (IsOffsetReversed(point2, point3))
        {
            length *= -1f;
        }
        source2.Perpendicular(point3).OffsetPoint(point3, length, array);
        PointF result2 = array[0];
        // The new control point is computed before any row point is written, so
        // ComputeControlPoint still reads the original control point.
        PointF point4 = ComputeControlPoint(path, index, source, source2, result, result2);
        path.SetFirstPoint(index, result);
        path.SetThirdPoint(index, result2);
        path.SetSecondPoint(index, point4);
    }

    /// <summary>
    /// Calculate offset control point for the specified curve segment.
    /// </summary>
    /// <param name="file">The curve.</param>
    /// <param name="point1">The segment index.</param>
    /// <param name="point">The first line.</param>
    /// <param name="value">The second line.</param>
    /// <param name="value2">The offset start point.</param>
    /// <param name="point3">The offset end point.</param>
    /// <returns>PointF.</returns>
    private static PointF ComputeControlPoint(BezierPath file, int point1, Line2 point, Line2 value, PointF value2, PointF point3)
    {
        PointF[] array = new PointF[1]
        {
            PointF.Empty
        };
        // Coincident tangent lines, as in a straight row, give no useful crossing, so the control
        // point is taken on the perpendicular through the original control point instead.
        bool num = Line2.IsCoincident(point, value);
        Line2 target = point.ParallelThrough(value2);
        if (num)
        {
            Line2.Intersect(target, point.Perpendicular(file.GetSecondPoint(point1)), array);
        }
        else
        {
            // Otherwise the control point is where the two tangents, each moved parallel through
            // its new end, meet.
            Line2.Intersect(target, value.ParallelThrough(point3), array);
        }
        return array[0];
    }

    /// <summary>
    /// Connects the specified curve to the pending path.
    /// </summary>
    /// <param name="group">The group.</param>
    /// <returns>BezierPath.</returns>
    private BezierPath ConnectCurveToPending(BezierPath group)
    {
        // Without a pending piece there is nothing to join to, so the curve is returned as offset.
        if (state.GetPendingState() == null)
        {
            return group;
        }
        BezierPath connected;
        // A clean state joins the curve to the current mark; a dirty one treats the pending item
        // as a point path.
        if (!state.GetDirty())
        {
            connected = ConnectCurveToCurrentMark(group);
        }
        else
        {
            connected = ConnectCurveToPendingPath(group);
        }
        group = connected;
        return group;
    }

    /// <summary>
    /// Connects the specified curve to the current mark.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>BezierPath.</returns>
    private BezierPath ConnectCurveToCurrentMark(BezierPath path)
    {
        // A highlighted connector leaves the curve as it is and adds a join at the connector's
        // position.
        DrawingState connector = CurveClipper.BuildConnector(state.GetCurrentMark(), path, false);
        if (connector.Highlighted())
        {
            AddJoin(connector, state.GetCurrentMark(), path, false);
        }
        else
        {
            BezierPath primary = connector.Primary();
            BezierPath secondary = connector.Secondary();
            // The end of the connector's primary part is snapped to the start of the secondary
            // part's last row so the two meet, and the primary then becomes the marks.
            primary.SetThirdPoint(primary.GetRowCount() - 1, secondary.GetFirstPoint(secondary.GetRowCount() - 1));
            state.ApplyMarks(primary);
            // The curve is refilled from the secondary part, copying rows from the last index down
            // to 0.
            path.Clear();
            for (int i = secondary.GetRowCount() - 1; i >= 0; i--)
            {
                path.CopySegment(secondary, i);
            }
        }
        return path;
    }

    /// <summary>
    /// Adds the join between two curves with the specified connector and whether the point position is consistent.
    /// </summary>
    /// <param name="message">The connector.</param>
    /// <param name="geometry">The first curve.</param>
    /// <param name="result">The second curve.</param>
    /// <param name="bssh">Point location consistency.</param>
    private void AddJoin(DrawingState message, BezierPath geometry, BezierPath result, bool bssh)
    {
        // Nothing is added for a connector that is not highlighted.
        if (!message.Highlighted())
        {
            return;
        }
        PointF[] array = CurveClipper.GetEndpoints(geometry, bssh);
        PointF[] array2 = CurveClipper.GetEndpoints(result, !bssh);
        PointF end = message.Position();
        // The position counts as on the same side when it lies in the direction both curves'
        // endpoint pairs point.
        if (IsOnSameSide(end, array, array2))
        {
            // A position closer to the second curve's first endpoint than that curve's total
            // measure is added as a single point; a farther one gets a rounded join.
            float distance = GeometryHelpers.GetDistance(array2[0], end);
            float measure = result.GetTotalMeasure();
            if (distance < measure)
            {
                state.GetElements().bbvp(
                    new PointF[1]
                    {
                        end
                    },
                    false);
                return;
            }
            AddRoundedJoin(array, array2, end, distance, measure, bssh);
        }
        else
        {
            // Otherwise the join is the midpoint of the two second endpoints; for (0, 0) and (4,
            // 2) that is (2, 1).
            float x = array[1].X + (array2[1].X - array[1].X) / 2f;
            float y = array[1].Y + (array2[1].Y - array[1].Y) / 2f;
            state.GetElements().bbvp(
                new PointF[1]
                {
                    new PointF(x, y)
                },
                false);
        }
    }

    private void AddRoundedJoin(PointF[] point1, PointF[] split, PointF start, float key, float value, bool flags)
    {
        // The control distance is capped at the smaller of the two measures.
        float num3 = key > value ? value : key;
        Line2 firstLine = new Line2(point1[0], point1[1]);
        Line2 secondLine = new Line2(split[0], split[1]);
        PointF empty = ComputeJoinControlPoint(firstLine, point1[1], split[1], start, num3);
        PointF empty2 = ComputeJoinControlPoint(secondLine, split[1], point1[1], start, num3);
        // If either control point cannot be found, one point is added: the position itself, or,
        // when the distance exceeds the measure, a point moved the capped distance along the
        // second line, its sign chosen by the x comparison with that line's end.
        if (empty == PointF.Empty || empty2 == PointF.Empty)
        {
            PointF point2 = start;
            if (key > value)
            {
                bool num4 = point2.X < (flags ? split[0] : split[1]).X;
                PointF[] array = new PointF[1]
                {
                    PointF.Empty
                };
                secondLine.OffsetPoint(flags ? split[0] : split[1], num4 ? (-num3) : num3, array);
                point2 = array[0];
            }
            state.GetElements().bbvp(
                new PointF[1]
                {
                    point2
                },
                false);
            return;
        }
        // With both control points the join is a four-point curve from the first curve's second
        // endpoint to the second curve's.
        state.GetElements().bbvq(
            new PointF[4]
            {
                point1[1],
                empty,
                empty2,
                split[1]
            });
    }

    private bool IsOnSameSide(PointF text, PointF[] point2, PointF[] value)
    {
        bool num = HasSameDirection(point2, text);
        return HasSameDirection(value, text) & num;
    }

    private bool HasSameDirection(PointF[] values, PointF value)
    {
        PointF pointF = GetDirectionSign(values[0], values[1]);
        PointF pointF2 = GetDirectionSign(values[0], value);
        // Directions agree per axis when the signs match or either is 0; for values (0, 0) and (2,
        // 3) the sign is (-1, -1), and toward (5, 0) it is (-1, 0), which agrees.
        return (pointF.X == pointF2.X || pointF.X == 0f || pointF2.X == 0f) && (pointF.Y == pointF2.Y || pointF.Y == 0f || pointF2.Y == 0f);
    }

    /// <summary>
    /// Calculates the signs of the direction vector from point A to point B.
    /// </summary>
    /// <param name="value1">Point A.</param>
    /// <param name="value2">Point B.</param>
    /// <returns>PointF.</returns>
    private static PointF GetDirectionSign(PointF value1, PointF value2)
    {
        // Each component is -1, 0 or 1; A (1, 5) and B (3, 5) give (-1, 0).
        int num2 = Math.Sign(value1.X - value2.X);
        int num = Math.Sign(value1.Y - value2.Y);
        return new PointF(num2, num);
    }

    /// <summary>
    /// Calculate offset with the specified line, points, and offset
    /// </summary>
    /// <param name="input">The line.</param>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    /// <param name="position">The position.</param>
    /// <param name="index">The limit.</param>
    /// <returns>PointF.</returns>
    private static PointF ComputeJoinControlPoint(Line2 input, PointF key, PointF value, PointF position, float index)
    {
        float num = GeometryHelpers.GetDistance(position, key);
        float num4 = GeometryHelpers.GetDistance(position, value);
        float num5 = GeometryHelpers.GetDistance(value, key);
        float num6 = index - num5 * 2f;
        // The distance along the line from the position: with position (0, 0), key (3, 4), value
        // (0, 4) and limit 10, the distances are 5, 4 and 3, num6 is 4, and num2 is 5 * 5 / 6,
        // about 4.17.
        float num2 = num * (num + num4 - num6) / (num - num5 + num4);
        if (num2 > 0f)
        {
            // A distance beyond num is reduced by num.
            if (num2 > num)
            {
                num2 -= num;
            }
            PointF[] array = new PointF[1];
            // The direction comes from the Y difference to key, or from X when Y is level; in the
            // example Y gives -1, so the point moves +4.17 along the line.
            int num3 = Math.Sign(position.Y - key.Y);
            num3 = ((num3 == 0) ? Math.Sign(position.X - key.X) : num3);
            input.OffsetPoint(position, -num3 * num2, array);
            return array[0];
        }
        // A non-positive distance returns PointF.Empty, which AddRoundedJoin reads as no control
        // point.
        return PointF.Empty;
    }

    /// <summary>
    /// Connects the specified curve to the pending point path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>BezierPath.</returns>
    private BezierPath ConnectCurveToPendingPath(BezierPath path)
    {
        // The side path from the pending point path to the curve replaces the curve's rows, copied
        // from the last index down to 0.
        BezierPath side = CurveClipper.ComputeSidePath((PointPath)state.GetPendingState(), path, false);
        path.Clear();
        for (int i = side.GetRowCount() - 1; i >= 0; i--)
        {
            path.CopySegment(side, i);
        }
        return path;
    }

    internal virtual void FinishOffsetPath(PointPath path, PointPath value)
    {
        // A dirty state trims the ends of the new and pending point paths against each other; a
        // clean one joins the new path to the current mark and drops the pending item.
        if (state.GetPendingState() != null)
        {
            if (state.GetDirty())
            {
                CurveClipper.TrimSegmentEnds(value, (PointPath)state.GetPendingState());
            }
            else
            {
                BezierPath point = CurveClipper.ComputeSidePath(value, state.GetCurrentMark(), true);
                state.ApplyMarks(point);
                state.ClearPending();
            }
        }
        // The new offset path and its source then become the pending pair for the next piece.
        state.SetPending(value, path);
    }

    private BezierSegment[] CreateSegments(BezierSegment value, BezierPath points)
    {
        // One segment per row of the offset curve; the state's layout is then reset to the new
        // rows and the original segment.
        BezierSegment[] array = new BezierSegment[points.GetRowCount()];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new BezierSegment(points, i);
        }
        state.ResetLayout(points, array, value);
        return array;
    }

    private bool IsOffsetReversed(PointF location, PointF size)
    {
        // Direction from location to size, reversed for a closed state. A near-vertical step
        // returns true when it points toward smaller Y, else the result is whether X grows: (0, 0)
        // to (10, 0) gives true, (0, 0) to (0, 5) false, and a closed state inverts both.
        float num = size.X - location.X;
        float num2 = size.Y - location.Y;
        if (state.GetClosed())
        {
            num *= -1f;
            num2 *= -1f;
        }
        if (GeometryHelpers.AreApproximatelyEqual(num, 0f))
        {
            return num2 < 0f;
        }
        return num > 0f;
    }

    /// <summary>
    /// Gets the width and center offset of each stripe of the compound pen.
    /// </summary>
    /// <returns>FloatSize array, or null if the compound array is invalid.</returns>
    private static FloatSize[] GetDashOffsets(Pen2 resource)
    {
        // Entries are read in pairs, start then end, so an odd last entry is ignored; fewer than
        // two entries return null.
        int num = resource.CompoundArray().Length / 2;
        if (num == 0)
        {
            return null;
        }
        FloatSize[] array = new FloatSize[num];
        float num3 = 0f;
        float num4 = resource.Width() / 2f;
        bool flag = false;
        int index = 0;
        for (int i = 0; i < resource.CompoundArray().Length; i++)
        {
            float ys = resource.CompoundArray()[i];
            // Each entry must lie in 0 to 1 and not fall below the previous one, or the whole
            // array is rejected with null.
            if (ys < 0f || ys > 1f || ys < num3)
            {
                return null;
            }
            if (flag)
            {
                // The width is the pair's span times the pen width, and the center offset is the
                // pair's midpoint times the width less half the width, so 0 lies on the pen's
                // center line.
                float f = (ys - num3) * resource.Width();
                float g = resource.Width() * (ys + num3) / 2f - num4;
                array[index] = new FloatSize(f, g);
                index++;
                flag = false;
            }
            else
            {
                flag = true;
            }
            num3 = ys;
        }
        return array;
    }

    internal PageLayout2 GetState()
    {
        return state;
    }

    internal void SetState(PageLayout2 data)
    {
        state = data;
    }

    internal List<AnnotationShape> GetResultPaths()
    {
        return resultPaths;
    }

    internal void SetResultPaths(List<AnnotationShape> paths)
    {
        resultPaths = paths;
    }
}
