/*
 * Cuts a shape's outline into separate dash shapes that follow its pen's dash pattern. The entry
 * method resets the per-run state and passes itself to the geometry as a visitor. Curve callbacks
 * split curves into the current figure, and point-path callbacks walk each edge through
 * DrawDashes, which emits the even pattern entries as dashes. remainingDash and dashIndex carry a
 * partly used entry from one edge to the next, and the pending path in the shared state lets a
 * dash that crosses a vertex be joined rather than restarted.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Splits the outline of a shape into dashes following the dash pattern of its pen.
/// </summary>
internal sealed class DashPathRenderer : DashedPathBuilder2
{
    /// <summary>
    /// Unused length of the pattern entry at dashIndex when the previous edge ended partway through
    /// it; 0 means that entry finished exactly.
    /// </summary>
    private float remainingDash;
    private int dashIndex;
    private Pen2 scaledPen;
    private PathFigure currentFigure;
    /// <summary>
    /// True when the latest piece was drawn as a dash, so the next edge's first piece can extend it
    /// instead of starting a new shape.
    /// </summary>
    private bool lastDashDrawn;

    public override void RebuildAfterChange(PathFigure figure)
    {
        FlushFigure();

        if (!figure.bbvu())
        {
            return;
        }

        // The stored snapshot path is merged only when a drawn dash was left open at the end of
        // the last edge.
        if (GetState().GetHasSnapshot() && GetState().GetDirty() && lastDashDrawn)
        {
            MergeIntoPending(GetState().GetSnapshotPath());
        }
    }

    public override void __n9a3f056166da3caf2cefe346(BezierSegment segment)
    {
        PageLayout2 state = GetState();
        state.SetStateCode(state.GetStateCode() + 1);
        BezierSegment[] parts = SplitCurveByDashes(segment, GetState().GetSource().Height());
        foreach (BezierSegment part in parts)
        {
            currentFigure.bbvt().Add(part);
        }
    }

    public override void __n9a3f056166da3caf2cefe346(PointPath path)
    {
        PageLayout2 state = GetState();
        state.SetStateCode(state.GetStateCode() + 1);
        __nec922d6b9d6d5bfeba823bec(path, GetState().GetSource().Height());
        FlushFigure();
    }

    public override void __nec922d6b9d6d5bfeba823bec(List<AnnotationShape> paths, AnnotationShape shape)
    {
        new DashPathRenderer().AddDashedSegments(paths, shape);
    }

    [MarkerAttribute2(false)]
    internal override List<AnnotationShape> __nec922d6b9d6d5bfeba823bec(AnnotationShape shape, FloatSize size)
    {
        try
        {
            // Every field that carries progress between edges is reset here, so each run starts at
            // the first pattern entry with nothing carried over.
            SetState(new PageLayout2(shape, size));
            scaledPen = null;
            currentFigure = new PathFigure();
            SetResultPaths(new List<AnnotationShape>());
            remainingDash = 0f;
            dashIndex = 0;

            // The scaled pen copies this pen and ScaleDashPattern divides by its width, so this
            // clamp keeps that divisor at least 1.
            if (GetOutputPen().Width() < 1f)
            {
                GetOutputPen().Width(1f);
            }

            shape.GetGeometry().ygj(this);
            return GetResultPaths();
        }
        catch
        {
            return new List<AnnotationShape>() { new AnnotationShape() };
        }
    }

    internal override AnnotationShape CreateSegmentPath(AnnotationShape shape, FloatSize size)
    {
        return new AnnotationShape();
    }

    internal override PointPath CreateTwoPointOffset(PointPath path, float offset)
    {
        PointPath result = base.CreateTwoPointOffset(path, offset);
        DrawDashes(result);
        return result;
    }

    internal override void __nec922d6b9d6d5bfeba823bec(PointPath first, PointPath second)
    {
    }

    internal override PointPath __nec922d6b9d6d5bfeba823bec(PointPath path, float offset)
    {
        for (int i = 0; i < path.GetPoints().bssh(); i++)
        {
            bool isLast = i == path.GetPoints().bssh() - 1;
            int next = isLast ? 0 : i + 1;

            // The closing edge from the last point back to the first is dashed only when the state
            // is locked and its page index is 1; otherwise the path is treated as open.
            if ((!GetState().GetLocked() || GetState().GetPageIndex() != 1) && isLast)
            {
                break;
            }

            PointPath edge = new PointPath(path.GetPoints()[i], path.GetPoints()[next]);
            CreateTwoPointOffset(edge, offset);
        }

        return path;
    }

    private static float[] ScaleDashPattern(Pen2 source, Pen2 target)
    {
        int count = source.DashPattern().Length;
        float[] result = new float[count];
        for (int i = 0; i < count; i++)
        {
            // Keeps each entry's absolute length: pattern [3, 1] at width 2 becomes [6, 2] for a
            // target pen of width 1.
            result[i] = source.DashPattern()[i] * source.Width() / target.Width();
        }
        return result;
    }

    private void DrawDashes(PointPath path)
    {
        if (path.GetPoints().bssh() < 2)
        {
            return;
        }

        int index;
        float dashLength, travelled;
        PointF start;
        float total;
        bool first;
        float remaining;
        PointF end, next;

        int lastIndex = path.GetPoints().bssh() - 1;
        start = path.GetPoints()[0];
        end = path.GetPoints()[lastIndex];
        travelled = 0f;
        total = GeometryHelpers.GetDistance(start, end);
        first = true;

        // Dashes are laid along the line from the first point to the last; the outer loop restarts
        // the pattern whenever a full cycle ends before total is reached.
        while (travelled < total && !FloatComparer.aswe(total, travelled))
        {
            // On the first cycle of a dirty run the walk resumes at the stored entry; Math.Max
            // lets an empty pattern still run one pass, for which GetDashLength returns the whole
            // length.
            for (index = GetStartDashIndex(first); index < System.Math.Max(1, GetPatternPen().DashPattern().Length); index++)
            {
                if (FloatComparer.aswe(total, travelled))
                {
                    break;
                }

                dashLength = GetDashLength(total, index, first);
                remaining = total - travelled;

                // Example with pattern [3, 1] at width 2 on an edge of length 10: dash 6, gap 2,
                // then only 2 of the next 6 fit, so 2 is drawn and remainingDash becomes 4 at
                // index 0 for the next edge.
                if (remaining < dashLength)
                {
                    remainingDash = dashLength - remaining;
                    dashIndex = index;
                    dashLength = remaining;
                }
                else if (FloatComparer.aswe(remaining, dashLength))
                {
                    // An exact fit moves on to the next entry, wrapping to 0 after the last one.
                    dashIndex = index >= GetPatternPen().DashPattern().Length - 1 ? 0 : index + 1;
                    remainingDash = 0f;
                }

                next = GeometryHelpers.OffsetPerpendicular(start, end, dashLength);
                DrawDash(index, dashLength, start, next, path, first);
                first = false;
                travelled += dashLength;
                start = next;
            }
        }
    }

    private int GetStartDashIndex(bool first)
    {
        if (!first)
        {
            return 0;
        }

        if (GetState().GetDirty())
        {
            return dashIndex;
        }

        return 0;
    }

    private void DrawDash(int index, float length, PointF start, PointF end, PointPath source, bool first)
    {
        // Even entries are dashes and odd ones are gaps; a dash no longer than half the pattern
        // pen's width is dropped and breaks the continuation.
        if (index % 2 == 0 && length > GetPatternPen().Width() / 2f)
        {
            AddDash(start, end, source, first);
            return;
        }

        lastDashDrawn = false;
    }

    private float GetDashLength(float total, int index, bool first)
    {
        float length;
        if (GetPatternPen().DashPattern().Length < 2)
        {
            length = total;
        }
        else if (!FloatComparer.aswf(remainingDash) && first && GetState().GetDirty())
        {
            length = remainingDash;
        }
        else
        {
            length = GetPatternPen().DashPattern()[index] * GetPatternPen().Width();
        }
        return length;
    }

    private void AddDash(PointF start, PointF end, PointPath source, bool first)
    {
        PointPath dash = new PointPath(start, end);
        // The first piece of an edge joins the previous dash when that dash was drawn, so a dash
        // crossing a vertex stays one path.
        if (GetState().GetDirty() && lastDashDrawn && first)
        {
            MergeIntoPending(dash);
        }
        else
        {
            AddSeparateDash(dash, source);
        }
        lastDashDrawn = true;
    }

    private void MergeIntoPending(PointPath dash)
    {
        PointPath pending = GetState().GetPendingState() as PointPath;
        // With no pending PointPath there is nothing to join, and the dash is not added anywhere.
        if (pending == null)
        {
            return;
        }

        CurveClipper.TrimSegmentEnds(dash, pending);
        pending.GetPoints().bssc(dash.GetPoints());
    }

    private void FlushFigure()
    {
        if (currentFigure.bbvs() <= 0)
        {
            return;
        }

        AnnotationShape shape = new AnnotationShape(GetScaledPen());
        shape.GetGeometry().ygl().Add(currentFigure);
        GetResultPaths().Add(shape);
        currentFigure = new PathFigure();
    }

    private void AddSeparateDash(PointPath dash, PointPath source)
    {
        PathFigure figure = new PathFigure();
        figure.bbvt().Add(dash);
        AnnotationShape shape = new AnnotationShape(GetOutputPen());
        shape.GetGeometry().ygl().Add(figure);
        GetResultPaths().Add(shape);
        GetState().SetPending(dash, source);
    }

    private Pen2 GetPatternPen()
    {
        return GetState().GetRootFrame().GetStyle();
    }

    private Pen2 GetOutputPen()
    {
        return GetState().GetFrameContainer().GetStyle();
    }

    /// <summary>
    /// Created once per run and cached; the entry method resets it to null. Curve figures use this
    /// pen, while separate point-path dashes use the unscaled output pen.
    /// </summary>
    private Pen2 GetScaledPen()
    {
        if (scaledPen == null)
        {
            scaledPen = GetOutputPen().ShallowCopy();
            scaledPen.DashPattern(ScaleDashPattern(GetPatternPen(), scaledPen));
        }
        return scaledPen;
    }
}
