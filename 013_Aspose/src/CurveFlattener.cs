/*
 * Measures one path contour as a list of pieces and redraws any stretch of it picked by length.
 * Measure reads commands from the enumerator and stores each kept point in knots. For each line,
 * and for each flat-enough part of a quadratic or cubic, it adds a piece holding the cumulative
 * length, the curve's first knot index and its end parameter. GetLength caches the total and
 * HasLength forces a new measure. DrawRange maps its start and end lengths to pieces through
 * FindPiece, then sends the covered curve parts to a sink, splitting curves at local parameters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

internal sealed partial class CurveFlattener {
    /// <summary>
    /// Source of path commands; Measure reads from it until Done, or until a MoveTo ends the pass.
    /// </summary>
    private IPathSink.PathEnumerator enumerator;
    private IPathSink target;
    /// <summary>
    /// Cached total length; -1 means not yet measured, and GetLength treats that as the signal to
    /// call Measure.
    /// </summary>
    private float length;
    /// <summary>
    /// Index in knots of the current point after the last Measure. It is -1 before any pass, which
    /// tells Measure that the first MoveTo starts the contour rather than ending it.
    /// </summary>
    private int knotCount;
    /// <summary>
    /// True after Measure when a Close command was seen or closeNeedsZeroing was passed in.
    /// </summary>
    private bool closed;
    private bool closeNeedsZeroing;
    /// <summary>
    /// CumulativeLength strictly increases along this list, because a piece is added only when the
    /// running length grows; FindPiece's binary search depends on that order.
    /// </summary>
    private List<FlattenedSegment> pieces;
    /// <summary>
    /// A curve's points sit next to each other from its FirstPointIndex, and its start point is the
    /// previous segment's end point.
    /// </summary>
    private List<ControlPoint> knots;

    public CurveFlattener(IPathSink target, bool closeNeedsZeroing) {
        this.target = target;
        length = -1f;
        this.closeNeedsZeroing = closeNeedsZeroing;
        knotCount = -1;
        enumerator = new IPathSink.PathEnumerator(target, closeNeedsZeroing);
        pieces = new List<FlattenedSegment>();
        knots = new List<ControlPoint>();
    }

    public float GetLength() {
        // With no target there is nothing to measure, so the length is reported as zero.
        if (target == null) {
            return 0f;
        }
        if (length < 0f) {
            Measure();
        }
        return length;
    }

    /// <summary>
    /// Clamps the range to 0..length and returns false when it is empty; otherwise it sends the
    /// path between the two lengths to mutationTarget. With moveToStart the point at start is first
    /// passed to mutationTarget.d; without it, the segments go on from whatever point the sink
    /// already holds.
    /// </summary>
    public bool DrawRange(float start, float end, IPathSink mutationTarget, bool moveToStart) {
        float length = GetLength();
        if (start < 0f) {
            start = 0f;
        }
        if (end > length) {
            end = length;
        }
        // This also covers an empty path: its length is zero, so FindPiece is never reached with
        // an empty list.
        if (start >= end) {
            return false;
        }
        float localArcLength2, localArcLength1;
        int index = FindPiece(start, out localArcLength1);
        int index2 = FindPiece(end, out localArcLength2);
        FlattenedSegment piece = pieces[index];
        FlattenedSegment piece2 = pieces[index2];
        if (moveToStart) {
            ControlPoint knot = default(ControlPoint);
            ControlPoint newHandle = default(ControlPoint);
            EvaluatePoint(GetKnots(piece), piece.Kind, localArcLength1, out knot, ref newHandle, false);
            mutationTarget.d(knot.dfm, knot.dfn);
        }
        // All pieces of one curve share FirstPointIndex, so this tests whether both ends fall in
        // the same line or curve.
        if (piece.FirstPointIndex == piece2.FirstPointIndex) {
            EmitPiece(piece, localArcLength1, localArcLength2, mutationTarget);
        } else {
            // Draws the rest of the start curve, then each whole curve in between from 0 to 1,
            // then the curve that holds end from 0 to its local parameter.
            do {
                EmitPiece(piece, localArcLength1, 1f, mutationTarget);
                // NextCurveIndex lands on the first piece of the next curve; every piece of a
                // curve yields the same knots, so which piece it lands on does not matter.
                index = NextCurveIndex(index);
                piece = pieces[index];
                localArcLength1 = 0f;
            } while (piece.FirstPointIndex < piece2.FirstPointIndex);
            EmitPiece(piece, 0f, localArcLength2, mutationTarget);
        }
        return true;
    }

    public bool IsClosed() {
        // Called only because measuring sets closed.
        GetLength();
        return closed;
    }

    public bool HasLength() {
        // Drops the cached length so Measure runs again even if it ran before.
        length = -1f;
        return GetLength() > 0f;
    }

    /// <summary>
    /// Spans are in parameter units, where 32767 is the whole curve, and splitting goes on only
    /// while the span is at least 1024. Halving from 32767 therefore stops after five or six
    /// levels, so one curve gives at most 64 pieces.
    /// </summary>
    private static bool CanSubdivide(int knotIndex) {
        if ((knotIndex >> 10) != 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each delta is half the offset of controlPoints[1] from the average of the two end points.
    /// E.g. ends (0,0) and (4,0) with middle (2,2) give dx 0 and dy 1; since 1 is above 0.5, the
    /// curve is split.
    /// </summary>
    private static bool NeedsQuadraticSplit(PointSpan<ControlPoint> controlPoints) {
        float dx = controlPoints[1].dfm * 0.5f - (controlPoints[0].dfm + controlPoints[2].dfm) * 0.5f * 0.5f;
        float dy = controlPoints[1].dfn * 0.5f - (controlPoints[0].dfn + controlPoints[2].dfn) * 0.5f * 0.5f;

        return System.Math.Max(System.Math.Abs(dx), System.Math.Abs(dy)) > 0.5f;
    }

    /// <summary>
    /// Splits when either inner point differs by more than 0.5, in dfm or dfn, from what
    /// ColorMath.d gives for the end points at weights one third and two thirds.
    /// </summary>
    private static bool NeedsCubicSplit(PointSpan<ControlPoint> controlPoints) {
        return IsFarFrom(controlPoints[1], ColorMath.d(controlPoints[0].dfm, controlPoints[3].dfm, 0.33333334f), ColorMath.d(controlPoints[0].dfn, controlPoints[3].dfn, 0.33333334f))
            ||
        IsFarFrom(controlPoints[2], ColorMath.d(controlPoints[0].dfm, controlPoints[3].dfm, 0.6666667f), ColorMath.d(controlPoints[0].dfn, controlPoints[3].dfn, 0.6666667f));
    }

    /// <summary>
    /// Takes the larger of the two coordinate differences, not a straight-line distance.
    /// </summary>
    private static bool IsFarFrom(ControlPoint knot, float x, float y) {
        return System.Math.Max(System.Math.Abs(x - knot.dfm), System.Math.Abs(y - knot.dfn)) > 0.5f;
    }

    /// <summary>
    /// Number of knots a segment of this kind spans, start point included; GetKnots copies that
    /// many.
    /// </summary>
    private static int GetKnotCount(CurveKind segType) {
        switch (segType) {
            case CurveKind.Line:
                return 2;
            case CurveKind.Quadratic:
                return 3;
            case CurveKind.Cubic:
                return 4;
            default:
                throw new System.ArgumentException(StringTable.d(2013502449));
        }
    }

    /// <summary>
    /// Maps the 0..32767 parameter units to 0..1: 32767 gives about 1.0 and 16383 about 0.5.
    /// </summary>
    private static float ToParameter(uint value) {
        return (float)value * 3.05185e-05f;
    }

    /// <summary>
    /// Finds the point at local parameter localT; a line uses ColorMath.d on its two knots, and
    /// curves go to CurveSplitter.
    /// </summary>
    private static void EvaluatePoint(ControlPoint[] controlPoints4, CurveKind kind, float localT, out ControlPoint pt, ref ControlPoint newHandle, bool extendHandles) {
        switch (kind) {
        case CurveKind.Line:
            pt = new ControlPoint(ColorMath.d(controlPoints4[0].dfm, controlPoints4[1].dfm, localT), ColorMath.d(controlPoints4[0].dfn, controlPoints4[1].dfn, localT));
            if (extendHandles) {
                throw new System.NotImplementedException();
            }
            break;
        case CurveKind.Quadratic:
            CurveSplitter.d(controlPoints4, localT, out pt);
            if (extendHandles) {
                throw new System.NotImplementedException();
            }
            break;
        case CurveKind.Cubic:
            CurveSplitter.v(controlPoints4, localT, out pt);
            if (extendHandles) {
                throw new System.NotImplementedException();
            }
            break;
        default:
            throw new System.ArgumentException(StringTable.d(2013502443));
        }
    }

    /// <summary>
    /// Sends the part of a segment between two local parameters without a starting move, so the
    /// sink must already stand at the lower bound. Only control points and end points are written.
    /// </summary>
    private static void EmitSegment(ControlPoint[] controlPoints, CurveKind kind, float localArcLength1, float localArcLength2, IPathSink target) {
        if (localArcLength1 == localArcLength2) {
            return;
        }
        ControlPoint[] part = new ControlPoint[7];
        ControlPoint[] outPart = new ControlPoint[7];
        switch (kind) {
        case CurveKind.Line:
            // A line needs only its end point, taken exactly when the range runs to 1 and
            // interpolated otherwise.
            if (1f == localArcLength2) {
                target.v(controlPoints[1].dfm, controlPoints[1].dfn);
                return;
            }
            target.v(ColorMath.d(controlPoints[0].dfm, controlPoints[1].dfm, localArcLength2), ColorMath.d(controlPoints[0].dfn, controlPoints[1].dfn, localArcLength2));
            return;
        case CurveKind.Quadratic:
            if (0f == localArcLength1) {
                if (1f == localArcLength2) {
                    target.iyr(controlPoints[1], controlPoints[2]);
                    return;
                }
                CurveSplitter.d(controlPoints, part, localArcLength2);
                target.iyr(part[1], part[2]);
                return;
            }
            // After splitting at the lower bound, part[2..4] is the second half, which starts at
            // that bound.
            CurveSplitter.d(controlPoints, part, localArcLength1);
            if (1f == localArcLength2) {
                target.iyr(part[3], part[4]);
                return;
            }
            // Rescales the upper bound to the second half's own parameter; e.g. bounds 0.25 and
            // 0.75 give (0.75 - 0.25) / (1 - 0.25), about 0.667.
            CurveSplitter.d(new PointSpan<ControlPoint>(part, 2, 3), outPart, (localArcLength2 - localArcLength1) / (1f - localArcLength1));
            target.iyr(outPart[1], outPart[2]);
            return;
        case CurveKind.Cubic:
            if (0f == localArcLength1) {
                if (1f == localArcLength2) {
                    target.d(controlPoints[1], controlPoints[2], controlPoints[3]);
                    return;
                }
                CurveSplitter.v(controlPoints, part, localArcLength2);
                target.d(part[1], part[2], part[3]);
                return;
            }
            // For cubics the second half is part[3..6], and the upper bound is rescaled the same
            // way.
            CurveSplitter.v(controlPoints, part, localArcLength1);
            if (1f == localArcLength2) {
                target.d(part[4], part[5], part[6]);
                return;
            }
            CurveSplitter.v(new PointSpan<ControlPoint>(part, 3, 4), outPart, (localArcLength2 - localArcLength1) / (1f - localArcLength1));
            target.d(outPart[1], outPart[2], outPart[3]);
            return;
        default:
            throw new System.ArgumentException(StringTable.d(2013502443));
        }
    }

    /// <summary>
    /// Copies the knots of the curve a piece belongs to, starting at its FirstPointIndex.
    /// </summary>
    private ControlPoint[] GetKnots(FlattenedSegment p) {
        int knotCount = GetKnotCount(p.Kind);
        var spain = new ControlPoint[knotCount];
        for (int portugal = 0; portugal < knotCount; portugal++) {
            spain[portugal] = knots[(int)p.FirstPointIndex + portugal];
        }
        return spain;
    }

    /// <summary>
    /// Skips the remaining pieces that share this curve's FirstPointIndex and returns the first
    /// piece of the next curve. DrawRange calls it only while a later curve exists.
    /// </summary>
    private int NextCurveIndex(int index) {
        uint firstPointIndex = pieces[index].FirstPointIndex;
        do {
            index++;
        } while (pieces[index].FirstPointIndex == firstPointIndex);
        return index;
    }

    /// <summary>
    /// Halves the curve over the span knotIndex1..knotIndex2 until it is flat enough or the span is
    /// too small. It then adds one piece whose length is ControlPoint.d of its end points and whose
    /// EndParameter is knotIndex2. Every piece keeps baseKnotIndex, so each maps back to the same
    /// unsplit knots.
    /// </summary>
    private float AddQuadratic(PointSpan<ControlPoint> controlPoints, float currentArcLength, int knotIndex1, int knotIndex2, int baseKnotIndex) {
        if (!CanSubdivide(knotIndex2 - knotIndex1) || !NeedsQuadraticSplit(controlPoints)) {
            float val = ControlPoint.d(controlPoints[0], controlPoints[2]);
            float num = currentArcLength;
            currentArcLength = num + val;
            // A zero-length piece is not stored, which keeps CumulativeLength strictly increasing.
            if (currentArcLength > num) {
                FlattenedSegment item = new FlattenedSegment {
                    CumulativeLength = currentArcLength,
                    FirstPointIndex = (uint)baseKnotIndex,
                    Kind = CurveKind.Quadratic,
                    EndParameter = (uint)knotIndex2
                };
                pieces.Add(item);
            }
            return currentArcLength;
        }
        ControlPoint[] array = new ControlPoint[5];
        // Midpoint of the span in parameter units; e.g. 0 and 32767 give 16383.
        int num10 = knotIndex1 + knotIndex2 >> 1;
        // The five points hold both halves, which share array[2], so the halves are read as spans
        // 0..2 and 2..4.
        CurveSplitter.d(controlPoints, array);
        currentArcLength = this.AddQuadratic(new PointSpan<ControlPoint>(array, 0, 3), currentArcLength, knotIndex1, num10, baseKnotIndex);
        // The second half starts from the length the first half reached, so pieces stay in path
        // order.
        return this.AddQuadratic(new PointSpan<ControlPoint>(array, 2, 3), currentArcLength, num10, knotIndex2, baseKnotIndex);
    }

    private float AddCubic(PointSpan<ControlPoint> controlPoints, float currentArcLength, int knotIndex1, int knotIndex2, int baseKnotIndex) {
        if (!CanSubdivide(knotIndex2 - knotIndex1) || !NeedsCubicSplit(controlPoints)) {
            float val = ControlPoint.d(controlPoints[0], controlPoints[3]);
            float num = currentArcLength;
            currentArcLength = num + val;
            if (currentArcLength > num) {
                FlattenedSegment item = new FlattenedSegment {
                    CumulativeLength = currentArcLength,
                    FirstPointIndex = (uint)baseKnotIndex,
                    Kind = CurveKind.Cubic,
                    EndParameter = (uint)knotIndex2
                };
                pieces.Add(item);
            }
            return currentArcLength;
        }
        ControlPoint[] array = new ControlPoint[7];
        int num10 = knotIndex1 + knotIndex2 >> 1;
        // The seven points hold both cubic halves, which share array[3].
        CurveSplitter.v(controlPoints, array);
        currentArcLength = this.AddCubic(new PointSpan<ControlPoint>(array, 0, 4), currentArcLength, knotIndex1, num10, baseKnotIndex);
        return this.AddCubic(new PointSpan<ControlPoint>(array, 3, 4), currentArcLength, num10, knotIndex2, baseKnotIndex);
    }

    /// <summary>
    /// Rebuilds pieces from zero length for one contour. Because knots is not cleared, num2 resumes
    /// at knotCount, and new pieces index past points stored by earlier passes.
    /// </summary>
    private void Measure()
    {
        float localArcLength = 0f;
        int num2;
        ControlPoint[] array = new ControlPoint[4];
        num2 = knotCount;
        // Starts from closeNeedsZeroing, and a Close command sets it; Close does not stop the
        // loop.
        bool @break = closeNeedsZeroing;
        // True only on the first pass, while knotCount is still -1.
        bool flag2 = num2 < 0;
        pieces.Clear();
        bool flag = false;
        do
        {
            var segment = enumerator.d(array, false);
            switch (segment)
            {
                case PathCommand.MoveTo:
                    num2++;
                    knots.Add(array[0]);
                    // On the first pass the first MoveTo starts the contour; any other MoveTo ends
                    // the loop, after its point has been stored and counted.
                    if (!flag2)
                    {
                        flag = true;
                    }
                    else
                    {
                        flag2 = false;
                    }
                    break;
                case PathCommand.LineTo:
                    {
                        float val = ControlPoint.d(array[0], array[1]);
                        float num5 = localArcLength;
                        localArcLength += val;
                        // A zero-length line adds neither a piece nor a knot, so the next segment
                        // still starts from the last stored point.
                        if (localArcLength > num5)
                        {
                            // A line is one whole piece, so its end parameter is the full 32767.
                            FlattenedSegment item = new FlattenedSegment
                            {
                                CumulativeLength = localArcLength,
                                FirstPointIndex = (uint)num2,
                                Kind = CurveKind.Line,
                                EndParameter = 32767u
                            };
                            pieces.Add(item);
                            knots.Add(array[1]);
                            num2++;
                        }
                        break;
                    }
                case PathCommand.QuadTo:
                    {
                        float num7 = localArcLength;
                        // The curve's inner and end knots are stored only if it added length.
                        localArcLength = AddQuadratic(new PointSpan<ControlPoint>(array, 0, 3), localArcLength, 0, 32767, num2);
                        if (localArcLength > num7)
                        {
                            knots.Add(array[1]);
                            knots.Add(array[2]);
                            num2 += 2;
                        }
                        break;
                    }
                case PathCommand.CubicTo:
                    {
                        float num9 = localArcLength;
                        localArcLength = AddCubic(new PointSpan<ControlPoint>(array, 0, 4), localArcLength, 0, 32767, num2);
                        if (localArcLength > num9)
                        {
                            knots.Add(array[1]);
                            knots.Add(array[2]);
                            knots.Add(array[3]);
                            num2 += 3;
                        }
                        break;
                    }
                case PathCommand.Close:
                    @break = true;
                    break;
                case PathCommand.Done:
                    flag = true;
                    break;
                default:
                    throw new NotImplementedException(StringTable.d(2013313023));
            }
        }
        while (!flag);
        // The final running length equals the last piece's CumulativeLength, so a search for the
        // full length finds an exact match.
        length = localArcLength;
        closed = @break;
        knotCount = num2;
    }

    /// <summary>
    /// Maps a path length to the index of the piece that holds it and to the local curve parameter
    /// there, interpolating linearly between the piece's start and end.
    /// </summary>
    private int FindPiece(float globalArcLength, out float length) {
        this.GetLength();
        float currentArcLength, bestLocalArcLength;
        FlattenedSegment key = default;
        key.CumulativeLength = globalArcLength;
        int num9 = pieces.BinarySearch(key, new SegmentComparer());
        // A negative BinarySearch result is turned into its complement, the first piece whose
        // CumulativeLength is larger than the key; an exact match keeps its own index. DrawRange's
        // clamp keeps the key at or below the total, so the index stays in range.
        int num10 = num9 ^ (num9 >> 31);
        int bestIndex = num10;
        currentArcLength = 0f;
        bestLocalArcLength = 0f;
        FlattenedSegment bestPiece = pieces[bestIndex];
        // The piece starts where the previous one ended; its start parameter is the previous
        // piece's end parameter when both belong to the same curve, and 0 otherwise.
        if (num10 > 0) {
            bestLocalArcLength = pieces[bestIndex - 1].CumulativeLength;
            if (pieces[bestIndex - 1].FirstPointIndex == bestPiece.FirstPointIndex) {
                currentArcLength = pieces[bestIndex - 1].GetEndParameter();
            }
        }
        // E.g. a piece spanning lengths 10 to 14 and parameters of about 0.5 to 1.0 gives, for
        // length 12, 0.5 + 0.5 * 2 / 4 = 0.75.
        length = currentArcLength + (bestPiece.GetEndParameter() - currentArcLength) * (globalArcLength - bestLocalArcLength) / (bestPiece.CumulativeLength - bestLocalArcLength);
        return bestIndex;
    }

    private void EmitPiece(FlattenedSegment p, float localArcLength1, float localArcLength2, IPathSink target) {
        EmitSegment(GetKnots(p), p.Kind, localArcLength1, localArcLength2, target);
    }

    /// <summary>
    /// Orders by CumulativeLength alone, so FindPiece's search key needs no other field set.
    /// </summary>
    private sealed class SegmentComparer : IComparer<FlattenedSegment> {
        public SegmentComparer() {}
        public int Compare(FlattenedSegment x, FlattenedSegment y) {
            return x.CumulativeLength.CompareTo(y.CumulativeLength);
        }
    }

    /// <summary>
    /// One flat-enough piece of a line or curve. CumulativeLength is the path length at its end,
    /// FirstPointIndex locates the whole curve's knots, and EndParameter is where the piece ends on
    /// the 0..32767 scale.
    /// </summary>
    private struct FlattenedSegment {
        public float CumulativeLength;
        public uint FirstPointIndex;
        public uint EndParameter;
        public CurveKind Kind;

        public float GetEndParameter() {
            return CurveFlattener.ToParameter(EndParameter);
        }
    }
}
