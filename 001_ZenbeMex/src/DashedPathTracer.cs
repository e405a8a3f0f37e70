/// <summary>
/// Converts a shape's outline into dashed output shapes by walking its geometry as a visitor.
/// BuildDashSegments resets the per-run state and hands this tracer to the geometry's Accept.
/// CanHandle takes polylines, whose edges are offset one by one and cut into dash pieces by
/// SplitIntoDashes. CanProcess takes Bézier segments, whose offset curves collect in currentFigure
/// until FlushFigure turns them into one shape drawn with a rescaled pen. remainingDash and
/// dashIndex carry an unfinished dash across segment boundaries so a continuous path keeps its
/// phase, and dashOpen tells whether the last piece was a drawn dash that the next one may join.
/// </summary>
internal sealed class DashedPathTracer : DashedStrokeConverter {
    /// <summary>
    /// Length still owed to the dash or gap that was cut off at the end of the last segment; zero
    /// means the pattern ended exactly on the boundary.
    /// </summary>
    private float remainingDash;
    /// <summary>
    /// Pattern index at which the first piece of the next continuous segment resumes.
    /// </summary>
    private int dashIndex;
    /// <summary>
    /// Cleared at the start of each run and created on first use by GetScaledPen.
    /// </summary>
    private NodeWriter2 scaledPen;
    private PathFigure currentFigure;
    /// <summary>
    /// True after a dash was drawn, false after a gap or a dropped dash; only a true value lets the
    /// next segment's first dash join the previous one.
    /// </summary>
    private bool dashOpen;

    public DashedPathTracer() {
    }

    public override bool CanDecline(PathFigure figure)
    {
        // Curve pieces still pending are emitted before the figure's closure is handled.
        this.FlushFigure();
        if (figure.IsClosed())
        {
            // On a closed, continuous figure that ended inside a dash, the first dash is appended
            // to the last one so the seam at the start point is a single piece.
            if (CurrentState().IsFigureClosed() && CurrentState().IsContinuous() && dashOpen)
            {
                JoinToPrevious(CurrentState().GetFirstDash());
            }
        }
        return true;
    }

    public override bool CanProcess(BezierSegment2 segment)
    {
        OutlineState state = CurrentState();
        int index = state.GetSegmentIndex();
        state.SetSegmentIndex(index + 1);
        // Curves are offset but not split into dashes; the pieces wait in currentFigure until the
        // next flush.
        foreach (BezierSegment2 curve in this.OffsetCurve(segment, CurrentState().GetStroke().GetHalfWidth()))
        {
            currentFigure.GetSegments().Add((Geometry)curve);
        }
        return true;
    }

    public override bool CanHandle(PathShape3 shape)
    {
        OutlineState state = CurrentState();
        int index = state.GetSegmentIndex();
        state.SetSegmentIndex(index + 1);
        this.OffsetPolyline(shape, CurrentState().GetStroke().GetHalfWidth());
        // Curve pieces gathered before this polyline are emitted here, after the polyline's own
        // dashes.
        this.FlushFigure();
        return true;
    }

    public override void AppendOutlines(System.Collections.Generic.List<DrawingShape> outlines, DrawingShape shape)
    {
        // A fresh tracer is used so its run does not overwrite this instance's dash phase, pen
        // cache or output list.
        DashedPathTracer tracer = new DashedPathTracer();
        tracer.AddStrokeOutline(outlines, shape);
    }

    internal override System.Collections.Generic.List<DrawingShape> BuildDashSegments(DrawingShape shape, DashPart dash)
    {
        try
		{
			// State must be set first, because GetPen and GetDashPen read from it.
			this.SetState(new OutlineState(shape, dash));
			this.scaledPen = null;
			this.currentFigure = new PathFigure();
			this.SetOutputPaths(new System.Collections.Generic.List<DrawingShape>());
			this.remainingDash = 0f;
			this.dashIndex = 0;
			// The width is raised before Accept so every shape built from GetPen during this run
			// sees at least 1.
			if (this.GetPen().GetWidth() < 1f)
			{
				this.GetPen().SetWidth(1f);
			}
			shape.GetGeometry().Accept(this);
			return this.GetOutputPaths();
		}
		catch
		{
		}
        return new System.Collections.Generic.List<DrawingShape>
        {
            new DrawingShape()
        };
    }

    internal override DrawingShape BuildDashSegment(DrawingShape shape, DashPart dash)
    {
        return new DrawingShape();
    }

    internal override PathShape3 OffsetSegment(PathShape3 shape, float offset)
    {
        // The offset edge is cut into dash shapes as a side effect; the offset result itself is
        // returned unchanged.
        PathShape3 result = base.OffsetSegment(shape, offset);
        this.SplitIntoDashes(result);
        return result;
    }

    internal override void ApplyOffsetResult(PathShape3 source, PathShape3 result)
    {
    }

    internal override PathShape3 OffsetPolyline(PathShape3 shape, float offset)
    {
        // Each point is joined to the next one. For point count n, an open path gives n-1 edges; a
        // closed path with exactly one figure also gets the edge from the last point back to point
        // 0. For example, 4 points give 0-1, 1-2 and 2-3, plus 3-0 when closed.
        for (int i = 0; i < shape.GetPoints().GetCount(); i++)
        {
            bool isLast = i == shape.GetPoints().GetCount() - 1;
            int next = isLast ? 0 : i + 1;
            if ((!CurrentState().IsPathClosed() || !(CurrentState().GetFigureCount() == 1)) & isLast)
            {
                break;
            }
            PathShape3 edge = new PathShape3(shape.GetPoints()[i], shape.GetPoints()[next]);
            this.OffsetSegment(edge, offset);
        }
        return shape;
    }

    private static float[] ScaleDashPattern(NodeWriter2 source, NodeWriter2 target)
    {
        int count = source.GetDashPattern().Length;
        float[] result = new float[count];
        for (int i = 0; i < count; i++)
        {
            // Rescales each entry from the source pen's width units to the target's, keeping the
            // absolute length. For example, entry 3 with source width 2 and target width 4 gives
            // 3*2/4 = 1.5, which is still 6 units long.
            result[i] = source.GetDashPattern()[i] * source.GetWidth() / target.GetWidth();
        }
        return result;
    }

    private void SplitIntoDashes(PathShape3 line)
    {
        if (line.GetPoints().GetCount() < 2)
        {
            return;
        }
        // Only the first and last points are used, so the piece is treated as one straight line.
        System.Drawing.PointF start = line.GetPoints()[0];
        System.Drawing.PointF end = line.GetPoints()[line.GetPoints().GetCount() - 1];
        float covered = 0f;
        float length = GeometryHelper3.Distance(start, end);
        bool isFirst = true;
        // The outer loop restarts the pattern at index 0 after each full pass. AreClose stops the
        // loop when only a rounding residue is left, so no endless tiny steps occur.
        while (covered < length && !MathUtil.AreClose(length, covered))
        {
            // Math.Max lets an empty pattern still run once with index 0, where GetDashLength
            // returns the whole line.
            for (int index = this.GetStartIndex(isFirst); index < System.Math.Max(1, this.GetDashPen().GetDashPattern().Length); index++)
            {
                if (MathUtil.AreClose(length, covered))
                {
                    break;
                }
                float dashLength = this.GetDashLength(length, index, isFirst);
                float remaining = length - covered;
                // Example with pattern [3,2], dash pen width 1 and line length 7: pieces are 3
                // (dash) and 2 (gap); then index 0 again needs 3 but only 2 remain. So
                // remainingDash becomes 1, dashIndex 0, and a 2-long dash is drawn; the next
                // continuous segment starts with a 1-long dash.
                if (remaining < dashLength)
                {
                    this.remainingDash = dashLength - remaining;
                    this.dashIndex = index;
                    dashLength = remaining;
                }
                else if (MathUtil.AreClose(remaining, dashLength))
                {
                    // On an exact fit, the next segment starts at the following entry, wrapping to
                    // 0 after the last.
                    this.dashIndex = ((index >= this.GetDashPen().GetDashPattern().Length - 1) ? 0 : (index + 1));
                    this.remainingDash = 0f;
                }
                System.Drawing.PointF point = GeometryHelper3.PointAlong(start, end, dashLength);
                this.EmitDash(index, dashLength, start, point, line, isFirst);
                isFirst = false;
                covered += dashLength;
                start = point;
            }
        }
    }

    private int GetStartIndex(bool isFirst)
    {
        // Only the first piece of a continuous segment resumes mid-pattern; every other pass
        // starts at entry 0.
        if (!isFirst || !this.CurrentState().IsContinuous())
        {
            return 0;
        }
        return this.dashIndex;
    }

    private void EmitDash(int index, float length, System.Drawing.PointF start, System.Drawing.PointF end, PathShape3 line, bool isFirst)
    {
        // Even indices are dashes and odd ones gaps; a dash no longer than half the dash pen width
        // is dropped and treated like a gap.
        if (index % 2 == 0 && length > this.GetDashPen().GetWidth() / 2f)
        {
            this.AddDash(start, end, line, isFirst);
            return;
        }
        this.dashOpen = false;
    }

    private float GetDashLength(float lineLength, int index, bool isFirst)
    {
        float result;
        if (this.GetDashPen().GetDashPattern().Length < 2f)
        {
            // A pattern with fewer than two entries makes the whole line one solid piece.
            result = lineLength;
        }
        else
        {
            if (!MathUtil.IsZero(this.remainingDash) & isFirst & this.CurrentState().IsContinuous())
            {
                result = this.remainingDash;
            }
            else
            {
                // Pattern entries are multiples of the dash pen width; for example, entry 3 with
                // width 2 gives 6.
                result = this.GetDashPen().GetDashPattern()[index] * this.GetDashPen().GetWidth();
            }
        }
        return result;
    }

    private void AddDash(System.Drawing.PointF start, System.Drawing.PointF end, PathShape3 line, bool isFirst)
    {
        PathShape3 dash = new PathShape3(start, end);
        // The segment's first dash continues the previous dash only when the path is continuous
        // and the last piece was drawn, so a dash crossing a corner stays one path.
        if ((this.CurrentState().IsContinuous() && this.dashOpen) & isFirst)
        {
            this.JoinToPrevious(dash);
        }
        else
        {
            this.AddDashPath(dash, line);
        }
        this.dashOpen = true;
    }

    private void JoinToPrevious(PathShape3 dash)
    {
        // If the last recorded dash is missing or is not a PathShape3, nothing is joined.
        PathShape3 previous = this.CurrentState().GetLastDash() as PathShape3;
        if (previous == null)
        {
            return;
        }
        CurveIntersector.JoinClosedPath(dash, previous);
        // The previous dash grows in place, so no new output shape is added for this piece.
        previous.GetPoints().AddRange(dash.GetPoints());
    }

    private void FlushFigure()
    {
        // An empty figure emits nothing and is kept for reuse.
        if (this.currentFigure.GetSegmentCount() <= 0)
        {
            return;
        }
        // Curve figures use the rescaled pen, while straight dashes in AddDashPath use the source
        // pen.
        DrawingShape outline = new DrawingShape(this.GetScaledPen());
        outline.GetGeometry().GetFigures().Add(this.currentFigure);
        this.GetOutputPaths().Add(outline);
        this.currentFigure = new PathFigure();
    }

    private void AddDashPath(PathShape3 dash, PathShape3 line)
    {
        PathFigure figure = new PathFigure();
        figure.GetSegments().Add((Geometry)dash);
        DrawingShape outline = new DrawingShape(this.GetPen());
        outline.GetGeometry().GetFigures().Add(figure);
        this.GetOutputPaths().Add(outline);
        // Recording the dash lets a later JoinToPrevious or a figure closure find it.
        this.CurrentState().RecordDash(dash, line);
    }

    private NodeWriter2 GetDashPen()
    {
        // The dash pattern comes from the dash source's pen, which can differ from the pen of the
        // shape being outlined.
        return this.CurrentState().GetDashSource().GetPen();
    }

    private NodeWriter2 GetPen()
    {
        return this.CurrentState().GetSource().GetPen();
    }

    private NodeWriter2 GetScaledPen()
    {
        if (this.scaledPen == null)
        {
            // The clone keeps the source pen's width, and its pattern is rescaled so dashes keep
            // the dash pen's absolute lengths.
            this.scaledPen = this.GetPen().Clone();
            this.scaledPen.SetDashPattern(DashedPathTracer.ScaleDashPattern(this.GetDashPen(), this.scaledPen));
        }
        return this.scaledPen;
    }
}
