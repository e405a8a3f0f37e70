/*
 * Builds the outline of a stroked path. Each segment feeds points, shifted by an offset derived
 * from lineWidth, into a left path sink (point plus offset) and a right one (point minus offset),
 * and a join delegate connects consecutive segments. Callers drive it like a path: MoveTo starts a
 * figure; LineTo, AddLineSegment and AddCurveSegment extend it; Finish closes it; AppendOutline
 * ends an open figure and hands the accumulated left path to a result sink. Three-point pieces are
 * split recursively up to depth 5 and four-point pieces up to depth 7 wherever directions pass
 * IsSharpTurn.
 */
using System;

internal sealed class StrokeOutlineBuilder
{
    /// <summary>
    /// Source of every side offset; the left side gets point plus offset and the right side point
    /// minus offset.
    /// </summary>
    private float lineWidth;
    /// <summary>
    /// Stays 0 unless the join is Auto with a miter limit above 1; it is passed to every joiner
    /// call.
    /// </summary>
    private float inverseMiterLimit;
    private ControlPoint startOffset;
    private ControlPoint lastOffset;
    /// <summary>
    /// Start values are captured by BeginSegment on a figure's first segment and reused when
    /// FinishFigure closes the figure or caps its start.
    /// </summary>
    private ControlPoint startDirection;
    private ControlPoint lastDirection;
    private ControlPoint startPoint;
    private ControlPoint currentPoint;
    private ControlPoint startLeftPoint;
    /// <summary>
    /// -1 means no figure is open, 0 means MoveTo was called but no segment was added, and a
    /// positive value counts segments; MoveTo and FinishFigure emit output only when it is
    /// positive.
    /// </summary>
    private int segmentCount;
    /// <summary>
    /// Flag of the previous segment, passed to the joiner and the start cap.
    /// </summary>
    private bool lastSegmentIsLine;
    private NUj.agf capper;
    private NUj.agd joiner;
    /// <summary>
    /// The right side is stitched onto leftPath when a figure finishes and then gets iyo; leftPath
    /// keeps every finished figure until AppendOutline hands it over.
    /// </summary>
    private IPathSink rightPath;
    private IPathSink leftPath;
    /// <summary>
    /// Receives a rectangle built from lineWidth and KUz.Rectangle at each reversal found by
    /// AddLineSegment; AppendOutline may append it to leftPath.
    /// </summary>
    private IPathSink auxiliaryPath;
    private IPathSink startCap;
    private IPathSink endCap;
    private float capScale;
    private bool outline;

    /// <summary>
    /// With lineJoin Auto, a miter limit of 1 or less turns the join into Bevel; otherwise
    /// inverseMiterLimit becomes its reciprocal, e.g. 4 gives 0.25. Any other join keeps
    /// inverseMiterLimit at 0 whatever the limit.
    /// </summary>
    public StrokeOutlineBuilder(IPathSink result, float lineWidth, float miterLimit, LineCapKind lineCap, IPathSink startCap, IPathSink endCap, float capScale, LineJoinKind2 lineJoin, bool outline)
    {
        this.lineWidth = lineWidth;
        inverseMiterLimit = 0.0f;

        if (lineJoin == LineJoinKind2.Auto)
        {
            if (miterLimit <= 1)
            {
                lineJoin = LineJoinKind2.Bevel;
            }
            else
            {
                inverseMiterLimit = 1 / miterLimit;
            }
        }

        // Cap and join delegates are chosen once here and used for every figure.
        capper = NUj.d(lineCap);
        joiner = NUj.d(lineJoin);

        this.startCap = startCap;
        this.endCap = endCap;
        this.capScale = capScale;
        this.outline = outline;

        segmentCount = -1;
        lastSegmentIsLine = false;

        rightPath = new IPathSink();
        leftPath = new IPathSink();
        auxiliaryPath = new IPathSink();
    }

    public void MoveTo(ControlPoint point)
    {
        // A figure with at least one segment is ended open before the new start point is taken; a
        // figure with no segment leaves no output.
        if (segmentCount > 0)
        {
            FinishFigure(false, false);
        }

        segmentCount = 0;
        startPoint = currentPoint = point;
    }

    public void LineTo(ControlPoint point)
    {
        // if it's the same point don't do anything
        if (IPathSink.d(currentPoint, point))
        {
            return;
        }

        ControlPoint offset, direction;

        // Order matters: BeginSegment measures from the old currentPoint and joins there, then the
        // end pair is added, then EndSegment moves currentPoint to point.
        BeginSegment(point, out offset, out direction, true);

        AddPointPair(point, offset);

        EndSegment(point, offset, direction);
    }

    public void AddLineSegment(ControlPoint control, ControlPoint end)
    {
        // Compares neighbouring points among currentPoint, control and end. If exactly one pair
        // coincides the piece reduces to LineTo(end), and if both pairs do, all three points match
        // and nothing is added. Example: control equal to currentPoint with end elsewhere gives
        // LineTo(end).
        bool moveLast2 = IPathSink.d(currentPoint, control);
        bool moveLast3 = IPathSink.d(control, end);

        if (moveLast2 || moveLast3)
        {
            if (moveLast2 ^ moveLast3)
            {
                LineTo(end);
            }
            return;
        }

        ControlPoint segmentOffset, segmentDirection;
        ControlPoint endOffset, endDirection;

        // The start direction is taken toward the control point, and false marks the segment as
        // curved for the joiner.
        BeginSegment(control, out segmentOffset, out segmentDirection, false);

        ControlPoint[] straightPoints = new ControlPoint[3];
        ControlPoint[] windowPoints = new ControlPoint[5];

        straightPoints[0] = currentPoint;
        straightPoints[1] = control;
        straightPoints[2] = end;

        // A result of 2 means the window holds two three-point pieces that share windowPoints[2];
        // any other result leaves the original three points to be used whole.
        if (CurveSplitter.c(straightPoints, windowPoints) == 2)
        {
            endDirection = default(ControlPoint);
            endDirection.juk(straightPoints[2].dfm - straightPoints[1].dfm, straightPoints[2].dfn - straightPoints[1].dfn);
            endDirection.jui();

            // When IsReversed holds for the start direction and the control-to-end direction, no
            // quadratic pieces are emitted. Instead each side gets three points built from the
            // start offset and from endOffset, and auxiliaryPath gets a rectangle at
            // windowPoints[2].
            if (IsReversed(segmentDirection, endDirection))
            {
                endOffset = endDirection;
                endOffset.juo(lineWidth);

                leftPath.v(windowPoints[2].dfm + segmentOffset.dfm, windowPoints[2].dfn + segmentOffset.dfn);
                leftPath.v(windowPoints[2].dfm + endOffset.dfm, windowPoints[2].dfn + endOffset.dfn);
                leftPath.v(windowPoints[4].dfm + endOffset.dfm, windowPoints[4].dfn + endOffset.dfn);

                rightPath.v(windowPoints[2].dfm - segmentOffset.dfm, windowPoints[2].dfn - segmentOffset.dfn);
                rightPath.v(windowPoints[2].dfm - endOffset.dfm, windowPoints[2].dfn - endOffset.dfn);
                rightPath.v(windowPoints[4].dfm - endOffset.dfm, windowPoints[4].dfn - endOffset.dfn);

                auxiliaryPath.d(windowPoints[2].dfm, windowPoints[2].dfn, lineWidth, KUz.Rectangle);
            }
            else
            {
                AddQuadraticPiece(new PointSpan<ControlPoint>(windowPoints, 0, 3), segmentOffset, segmentDirection, out endOffset, out endDirection, 5);

                ControlPoint midOffset = endOffset;
                ControlPoint midDirection = endDirection;
                // The second half starts from the first half's end offset and direction, so the
                // two pieces meet.
                AddQuadraticPiece(new PointSpan<ControlPoint>(windowPoints, 2, 3), midOffset, midDirection, out endOffset, out endDirection, 5);
            }
        }
        else
        {
            AddQuadraticPiece(new PointSpan<ControlPoint>(straightPoints, 0, 3), segmentOffset, segmentDirection, out endOffset, out endDirection, 5);
        }

        EndSegment(end, endOffset, endDirection);
    }

    public void AddCurveSegment(ControlPoint control1, ControlPoint control2, ControlPoint end)
    {
        // Counts how many of the three consecutive point pairs coincide; with two or more matches
        // the curve is drawn as LineTo(end). Example: control1 equal to control2 equal to end
        // gives two matches.
        var moveLast2 = IPathSink.d(currentPoint, control1);
        var moveLast3 = IPathSink.d(control1, control2);
        var moveLast4 = IPathSink.d(control2, end);
        var movesLastThatAreTrue = Convert.ToInt32(moveLast2) + Convert.ToInt32(moveLast3) + Convert.ToInt32(moveLast4);
        if (movesLastThatAreTrue >= 2)
        {
            LineTo(end);
            return;
        }

        var endOffset = default(ControlPoint);
        var endDirection = default(ControlPoint);

        var firstControl = control1;
        // When the start coincides with control1, the start direction is taken toward control2
        // instead.
        if (moveLast2)
        {
            firstControl = control2;
        }

        ControlPoint segmentOffset;
        ControlPoint segmentDirection;
        BeginSegment(firstControl, out segmentOffset, out segmentDirection, false);

        ControlPoint[] straightPoints = new ControlPoint[4];
        // Room for up to four four-point pieces that share endpoints (4 × 3 + 1 = 13 points);
        // insetLengths is filled by the splitter.
        ControlPoint[] windowPoints = new ControlPoint[13];
        float[] insetLengths = new float[3];

        straightPoints[0] = currentPoint;
        straightPoints[1] = control1;
        straightPoints[2] = control2;
        straightPoints[3] = end;

        int wCount = CurveSplitter.d(straightPoints, windowPoints, insetLengths);

        ControlPoint offset = segmentOffset;
        ControlPoint direction = segmentDirection;

        // Each piece starts from the previous piece's end offset and direction, and the last
        // piece's outputs go to EndSegment. If the splitter returns 0, EndSegment receives the
        // default offset and direction.
        for (int i = 0; i < wCount; i++)
        {
            AddCubicPiece(new PointSpan<ControlPoint>(windowPoints, i * 3, 4), offset, direction, out endOffset, out endDirection, 7);
            if (i == wCount - 1)
                break;
            offset = endOffset;
            direction = endDirection;
        }

        EndSegment(end, endOffset, endDirection);
    }

    public void Finish(bool isLine)
    {
        FinishFigure(true, isLine);
    }

    /// <summary>
    /// Ends any open figure as open. After Finish the count is already -1, so this call only runs
    /// iyo on the right side and delivers leftPath; call Finish first for a figure that should be
    /// closed.
    /// </summary>
    public void AppendOutline(IPathSink result, bool isLine)
    {
        FinishFigure(false, isLine);

        if (!auxiliaryPath.v())
        {
            leftPath.c(auxiliaryPath);
        }

        result.d(leftPath);
    }

    private static bool IsDegenerate(ControlPoint vector)
    {
        return !ControlPoint.d(vector.dfm, vector.dfn);
    }

    /// <summary>
    /// Both tests compare ControlPoint.v of two directions with a threshold. Because -0.9999695 is
    /// below 0.8071068, any pair that IsReversed accepts also passes IsSharpTurn.
    /// </summary>
    private static bool IsSharpTurn(ControlPoint first, ControlPoint second)
    {
        return ControlPoint.v(first, second) <= 0.8071068f;
    }

    private static bool IsReversed(ControlPoint first, ControlPoint second)
    {
        return ControlPoint.v(first, second) <= -0.9999695f;
    }

    /// <summary>
    /// Returns false, with both outputs left at default, when direction.juk rejects the vector from
    /// start to end.
    /// </summary>
    private static bool TryGetSegmentOffset(ControlPoint start, ControlPoint end, float distance, out ControlPoint offset, out ControlPoint direction)
    {
        offset = default(ControlPoint);
        direction = default(ControlPoint);

        if (!direction.juk(end.dfm - start.dfm, end.dfn - start.dfn))
            return false;

        direction.jui();

        direction.d(distance, ref offset);

        return true;
    }

    private static bool TryGetDirectionOffset(ControlPoint vector, float distance, out ControlPoint offset, out ControlPoint direction)
    {
        offset = default(ControlPoint);
        direction = default(ControlPoint);

        if (!direction.juk(vector.dfm, vector.dfn))
        {
            return false;
        }

        direction.jui();

        direction.d(distance, ref offset);
        return true;
    }

    private void FinishFigure(bool closed, bool isLine)
    {
        if (segmentCount > 0)
        {
            ControlPoint lastRightPoint;

            // Closing joins the last direction back to the start direction at currentPoint. It
            // then stitches the right side onto leftPath between two iyq calls, beginning from the
            // right side's last point.
            if (closed)
            {
                joiner(leftPath, rightPath, lastDirection, currentPoint, startDirection, lineWidth, inverseMiterLimit, lastSegmentIsLine, isLine);
                leftPath.iyq();
                rightPath.d(out lastRightPoint);
                leftPath.d(lastRightPoint.dfm, lastRightPoint.dfn);
                leftPath.t(rightPath);
                leftPath.iyq();
            }
            else
            {
                // An open figure is stitched as end cap, right side, start cap. The capper runs at
                // the end with lastOffset, the right side is appended, then the capper runs at
                // startPoint with the negated start offset, which turns that cap's angle by half a
                // turn. Cap shapes are added after iyq and the optional iym.
                rightPath.d(out lastRightPoint);
                capper(leftPath, currentPoint, lastOffset, lastRightPoint, isLine ? rightPath : null);
                IPathSink endCapShape = TransformCap(endCap, currentPoint, lastOffset);

                leftPath.t(rightPath);

                capper(leftPath, startPoint, -startOffset, startLeftPoint, lastSegmentIsLine ? rightPath : null);
                IPathSink startCapShape = TransformCap(startCap, startPoint, -startOffset);

                leftPath.iyq();

                if (outline)
                {
                    leftPath.iym();
                }

                if (endCapShape != null)
                {
                    leftPath.c(endCapShape);
                }

                if (startCapShape != null)
                {
                    leftPath.c(startCapShape);
                }
            }
        }

        // Runs whatever the count, so a second call with no new segments only repeats iyo and the
        // reset to -1.
        rightPath.iyo();
        segmentCount = -1;
    }

    /// <summary>
    /// Returns null when there is no cap. Otherwise it builds a transform in this order: an
    /// adjustment by the negated top of iyj() when that top is negative and outline is off,
    /// capScale on both axes, the angle from Math.Atan2 of the offset passed through ColorMath.jlb,
    /// and finally the point. Example: offset (0, 2) gives Atan2 = π/2. The transformed cap goes
    /// into a new sink.
    /// </summary>
    private IPathSink TransformCap(IPathSink cap, ControlPoint point, ControlPoint offset)
    {
        if (cap == null)
        {
            return null;
        }

        AffineTransform transform = new AffineTransform();
        var top = cap.iyj().dio;

        if ((top < 0.0f) && !outline)
        {
            transform.d(0.0f, -top);
        }

        transform.b(capScale, capScale);
        transform.v(ColorMath.jlb((float)Math.Atan2(offset.dfn, offset.dfm)));
        transform.B(point.dfm, point.dfn);

        var next = new IPathSink();
        cap.d(transform, next);
        return next;
    }

    private void BeginSegment(ControlPoint point, out ControlPoint offset, out ControlPoint direction, bool isLine)
    {
        var startX = currentPoint.dfm;
        var startY = currentPoint.dfn;

        // The success flag is ignored, so a rejected direction leaves offset and direction at
        // default.
        TryGetSegmentOffset(currentPoint, point, lineWidth, out offset, out direction);

        // The first segment of a figure records the start values and passes the first left and
        // right points; every later segment joins from lastDirection at currentPoint.
        if (segmentCount == 0)
        {
            startOffset = offset;
            startDirection = direction;
            startLeftPoint.jul(startX + offset.dfm, startY + offset.dfn);
            leftPath.d(startLeftPoint.dfm, startLeftPoint.dfn);
            rightPath.d(startX - offset.dfm, startY - offset.dfn);
        }
        else
        {
            joiner(leftPath, rightPath, lastDirection, currentPoint, direction, lineWidth, inverseMiterLimit, lastSegmentIsLine, isLine);
        }

        // Set after the joiner call, so the join sees the previous segment's flag together with
        // the new one.
        lastSegmentIsLine = isLine;
    }

    /// <summary>
    /// Must run after the segment's points are added; it moves currentPoint to the end and
    /// increments segmentCount, so the next BeginSegment joins instead of starting.
    /// </summary>
    private void EndSegment(ControlPoint point, ControlPoint offset, ControlPoint direction)
    {
        currentPoint = point;
        lastDirection = direction;
        lastOffset = offset;
        segmentCount++;
    }

    /// <summary>
    /// Example: point (10, 0) with offset (0, 2) gives (10, 2) on the left and (10, -2) on the
    /// right.
    /// </summary>
    private void AddPointPair(ControlPoint point, ControlPoint offset)
    {
        leftPath.v(point.dfm + offset.dfm, point.dfn + offset.dfn);
        rightPath.v(point.dfm - offset.dfm, point.dfn - offset.dfn);
    }

    private void AddQuadraticPiece(PointSpan<ControlPoint> points, ControlPoint offset, ControlPoint direction, out ControlPoint endOffset, out ControlPoint endDirection, int depth)
    {
        // A control-to-end span with no direction is treated as flat: only the end point pair is
        // added, using the incoming offset, which is passed on unchanged.
        if (!TryGetSegmentOffset(points[1], points[2], lineWidth, out endOffset, out endDirection))
        {
            AddPointPair(points[2], offset);
            endOffset = offset;
            endDirection = direction;
            return;
        }

        // Starting from 5, splitting can nest five levels, so one piece becomes at most 32; a call
        // with depth 0 drops to -1 and emits its curve without splitting.
        depth = depth - 1;

        if (depth >= 0 && IsSharpTurn(direction, endDirection))
        {
            var split = new ControlPoint[5];
            CurveSplitter.d(points, split);

            ControlPoint midOffset;
            ControlPoint midDirection;
            AddQuadraticPiece(new PointSpan<ControlPoint>(split, 0, 3), offset, direction, out midOffset, out midDirection, depth);
            AddQuadraticPiece(new PointSpan<ControlPoint>(split, 2, 3), midOffset, midDirection, out endOffset, out endDirection, depth);
            return;
        }

        // The control offset comes from start-to-end and is adjusted by lineWidth / sqrt((1 +
        // average) / 2). An average of 1 gives exactly lineWidth, and an average of 0 gives about
        // 1.414 × lineWidth.
        ControlPoint controlOffset = points[2] - points[0];
        controlOffset.jui();

        var average = ControlPoint.v(direction, endDirection);
        controlOffset.d(lineWidth / (float)Math.Sqrt((1.0f + average) / 2.0f));

        leftPath.d(points[1].dfm + controlOffset.dfm, points[1].dfn + controlOffset.dfn, points[2].dfm + endOffset.dfm, points[2].dfn + endOffset.dfn);
        rightPath.d(points[1].dfm - controlOffset.dfm, points[1].dfn - controlOffset.dfn, points[2].dfm - endOffset.dfm, points[2].dfn - endOffset.dfn);
    }

    private void AddCubicPiece(PointSpan<ControlPoint> points, ControlPoint offset, ControlPoint direction, out ControlPoint endOffset, out ControlPoint endDirection, int depth)
    {
        ControlPoint startTangent = points[1] - points[0];
        ControlPoint endTangent = points[3] - points[2];

        var isZeroLen1 = IsDegenerate(startTangent);
        var isZeroLen2 = IsDegenerate(endTangent);

        // When both tangents are degenerate, the piece is emitted as its end point pair with the
        // incoming offset.
        if (isZeroLen1 && isZeroLen2)
        {
            AddPointPair(points[3], offset);
            endOffset = offset;
            endDirection = direction;
            return;
        }

        // A degenerate start tangent is rechecked against p2 − p0, and a degenerate end tangent is
        // replaced by p3 − p1; if either is still degenerate, the piece is treated as flat.
        if (isZeroLen1)
        {
            isZeroLen1 = IsDegenerate(points[2] - points[0]);
        }

        if (isZeroLen2)
        {
            endTangent = points[3] - points[1];
            isZeroLen2 = IsDegenerate(endTangent);
        }

        if (isZeroLen1 || isZeroLen2)
        {
            AddPointPair(points[3], offset);
            endOffset = offset;
            endDirection = direction;
            return;
        }

        TryGetDirectionOffset(endTangent, lineWidth, out endOffset, out endDirection);

        ControlPoint middleOffset;
        ControlPoint middleDirection;

        var notSitelsaTixngle = !TryGetSegmentOffset(points[1], points[2], lineWidth, out middleOffset, out middleDirection);

        // Starting from 7, splitting nests at most seven levels, giving up to 128 pieces. Unlike
        // the three-point case, a call with depth 0 emits only its end point pair rather than a
        // curve.
        depth = depth - 1;

        if (depth < 0)
        {
            AddPointPair(points[3], offset);
            endOffset = offset;
            endDirection = direction;
            return;
        }

        // Splits in half when p1 to p2 has no direction or when either the start-to-middle or the
        // middle-to-end step passes IsSharpTurn. The caller receives the endOffset already
        // computed from this piece's end tangent; the second half's outputs are not passed back.
        if (notSitelsaTixngle || IsSharpTurn(direction, middleDirection) || IsSharpTurn(middleDirection, endDirection))
        {
            var split = new ControlPoint[7];
            CurveSplitter.v(points, split);

            ControlPoint halfOffset;
            ControlPoint halfDirection;
            AddCubicPiece(new PointSpan<ControlPoint>(split, 0, 4), offset, direction, out halfOffset, out halfDirection, depth);

            ControlPoint lastPieceOffset;
            ControlPoint lastPieceDirection;
            AddCubicPiece(new PointSpan<ControlPoint>(split, 3, 4), halfOffset, halfDirection, out lastPieceOffset, out lastPieceDirection, depth);
            return;
        }

        var middle = points[2] - points[1];
        middle.v();
        middle.jui();

        // The two control offsets come from direction plus middle and from endDirection plus
        // middle, each using the same lineWidth / sqrt((1 + average) / 2) factor as the
        // three-point case.
        ControlPoint firstMiter = direction + middle;
        ControlPoint secondMiter = endDirection + middle;

        var average = ControlPoint.v(direction, middle);
        firstMiter.d(lineWidth / (float)Math.Sqrt((1.0f + average) / 2.0f));

        average = ControlPoint.v(endDirection, middle);
        secondMiter.d(lineWidth / (float)Math.Sqrt((1.0f + average) / 2.0f));

        leftPath.d(points[1].dfm + firstMiter.dfm, points[1].dfn + firstMiter.dfn, points[2].dfm + secondMiter.dfm, points[2].dfn + secondMiter.dfn, points[3].dfm + endOffset.dfm, points[3].dfn + endOffset.dfn);
        rightPath.d(points[1].dfm - firstMiter.dfm, points[1].dfn - firstMiter.dfn, points[2].dfm - secondMiter.dfm, points[2].dfn - secondMiter.dfn, points[3].dfm - endOffset.dfm, points[3].dfn - endOffset.dfn);
    }
}
