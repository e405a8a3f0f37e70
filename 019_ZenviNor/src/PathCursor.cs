/*
 * Measures one path contour by arc length and copies distance ranges of it into another
 * PathGeometry2. Compute pulls segments from a CurveWalker and appends their points to pathPoints.
 * For each line or flattened curve piece it records a LengthSample holding the running length and
 * the piece's end parameter. DrawRange turns distances into samples and parameters by a binary
 * search on those lengths, then re-emits whole or split segments. Measuring is lazy and keyed on a
 * negative length.
 */
using System;
using System.Collections.Generic;

internal sealed class PathCursor
{
    /// <summary>
    /// Shared by every Compute call and never reset, so each pass continues from where the previous
    /// one stopped.
    /// </summary>
    private readonly PathGeometry2.CurveWalker walker;

    private PathGeometry2 path;

    /// <summary>
    /// -1 means not yet measured; GetLength runs Compute in that case.
    /// </summary>
    private float length;

    /// <summary>
    /// The pathPoints index that the next Compute pass starts from; it is -1 before the first pass.
    /// </summary>
    private int lastPointIndex;

    private bool isClosed;

    private readonly bool forceClosed;

    /// <summary>
    /// Cleared at the start of each pass. Lengths strictly increase, because a sample is added only
    /// when the total grows.
    /// </summary>
    private List<PathCursor.LengthSample> samples;

    /// <summary>
    /// Never cleared, so startIndex values from earlier passes still point at the right points.
    /// </summary>
    private List<Vector22> pathPoints;

    public PathCursor(PathGeometry2 path, bool forceClosed)
    {
        this.path = path;
        length = -1f;
        this.forceClosed = forceClosed;
        lastPointIndex = -1;
        walker = new PathGeometry2.CurveWalker(path, forceClosed);
        samples = new List<LengthSample>();
        pathPoints = new List<Vector22>();
    }

    public float GetLength()
    {
        if (path == null)
        {
            return 0f;
        }
        if (length < 0f)
        {
            Compute();
        }
        return length;
    }

    public bool DrawRange(float start, float end, PathGeometry2 target, bool moveToStart)
    {
        float total = GetLength();
        // Clamping the range to 0..total also keeps FindSample from searching past the last
        // sample.
        if (start < 0f)
        {
            start = 0f;
        }
        if (end > total)
        {
            end = total;
        }
        // An empty or reversed range draws nothing and returns false. This includes any range on a
        // zero-length contour, so the empty sample list is never searched.
        if (start < end)
        {
            float startFraction;
            int startSample = FindSample(start, out startFraction);
            float endFraction;
            int endSample = FindSample(end, out endFraction);
            LengthSample current = samples[startSample];
            LengthSample last = samples[endSample];
            // Evaluates the start point on the first segment and hands it to target.blxj before
            // any segment output.
            if (moveToStart)
            {
                Vector22 point;
                Vector22 tangent = default(Vector22);
                EvaluateSegment(GetSegmentPoints(current), current.kind, startFraction, out point, ref tangent, false);
                target.blxj(point.X, point.Y);
            }
            // Both ends lie on the same segment, so one piece is drawn between the two parameters.
            if (current.startIndex == last.startIndex)
            {
                DrawSegment(current, startFraction, endFraction, target);
            }
            else
            {
                // Draws each segment's tail from the current parameter to 1, then moves to the
                // next segment at parameter 0. It stops on the segment holding the end.
                do
                {
                    DrawSegment(current, startFraction, 1f, target);
                    startSample = NextSegment(startSample);
                    current = samples[startSample];
                    startFraction = 0f;
                }
                while (current.startIndex < last.startIndex);
                DrawSegment(current, 0f, endFraction, target);
            }
            return true;
        }
        return false;
    }

    public bool IsClosed()
    {
        GetLength();
        return isClosed;
    }

    public bool Recalculate()
    {
        // Compute resumes from lastPointIndex and the walker's current position, so after a
        // finished pass this measures what follows. A false result means that stretch has zero
        // length.
        length = -1f;
        return GetLength() > 0f;
    }

    private static bool NeedsSubdivision(int span)
    {
        // True while the parameter span is at least 1024. Spans halve from 32767 (16383/16384,
        // down to 1023/1024, then about 512), so a curve is split at most six levels deep, giving
        // at most 64 samples.
        return span >> 10 != 0;
    }

    private static bool IsQuadraticCurved(ArraySlice<Vector22> curve)
    {
        // dx and dy equal 0.25·(p0 + 2·p1 + p2) minus 0.5·(p0 + p2). For example, p0 (0,0), p1
        // (1,2), p2 (2,0) gives (0,1); that exceeds 0.5, so the curve is treated as bent.
        float dx = curve[1].X * 0.5f - (curve[0].X + curve[2].X) * 0.5f * 0.5f;
        float dy = curve[1].Y * 0.5f - (curve[0].Y + curve[2].Y) * 0.5f * 0.5f;
        return Math.Max(Math.Abs(dx), Math.Abs(dy)) > 0.5f;
    }

    private static bool IsFarFrom(Vector22 point, float x, float y)
    {
        float dx = Math.Abs(x - point.X);
        // Uses the larger of the x and y gaps, which must exceed half a unit.
        return Math.Max(dx, Math.Abs(y - point.Y)) > 0.5f;
    }

    private static bool IsCubicCurved(ArraySlice<Vector22> curve)
    {
        Vector22 firstControl = curve[1];
        // Each inner control point is compared with the chord point one third or two thirds along.
        // The second test runs only when the first control point is close.
        float firstX = MathUtil2.Lerp(curve[0].X, curve[3].X, 0.333333343f);
        if (IsFarFrom(firstControl, firstX, MathUtil2.Lerp(curve[0].Y, curve[3].Y, 0.333333343f)))
        {
            return true;
        }
        float secondX = MathUtil2.Lerp(curve[0].X, curve[3].X, 0.6666667f);
        return IsFarFrom(curve[2], secondX, MathUtil2.Lerp(curve[0].Y, curve[3].Y, 0.6666667f));
    }

    private static int GetPointCount(SegmentKind kind)
    {
        // How many consecutive pathPoints entries a segment of this kind occupies, its start point
        // included.
        switch (kind)
        {
            case SegmentKind.Line:
                return 2;
            case SegmentKind.Quadratic:
                return 3;
            case SegmentKind.Cubic:
                return 4;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-922952920));
    }

    private static float DecodeT(uint encoded)
    {
        // Maps the 0..32767 parameter scale back to roughly 0..1; 32767 gives about 1 and 16383
        // about 0.5.
        return (float)encoded * 3.05185E-05f;
    }

    private static void EvaluateSegment(Vector22[] points, SegmentKind kind, float t, out Vector22 point, ref Vector22 tangent, bool computeTangent)
    {
        switch (kind)
        {
            case SegmentKind.Line:
                point = new Vector22(MathUtil2.Lerp(points[0].X, points[1].X, t), MathUtil2.Lerp(points[0].Y, points[1].Y, t));
                if (computeTangent)
                {
                    throw new NotSupportedException();
                }
                break;
            case SegmentKind.Quadratic:
                CurveSubdivider.albc(points, t, out point);
                if (computeTangent)
                {
                    throw new NotSupportedException();
                }
                break;
            case SegmentKind.Cubic:
                CurveSubdivider.albh(points, t, out point);
                if (computeTangent)
                {
                    throw new NotSupportedException();
                }
                break;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-922952958));
        }
    }

    private static void DrawSegment(Vector22[] points, SegmentKind kind, float from, float to, PathGeometry2 target)
    {
        // Equal parameters draw nothing. The start point is never emitted: a line adds only its
        // end and a curve its points after the first, so the output chains on from the previous
        // call or from the blxj point.
        if (from != to)
        {
            // Seven slots hold a cubic split in two (0..3 and 3..6); a quadratic split uses five
            // (0..2 and 2..4).
            Vector22[] split = new Vector22[7];
            Vector22[] splitAgain = new Vector22[7];
            switch (kind)
            {
                case SegmentKind.Line:
                    if (1f == to)
                    {
                        target.blxk(points[1].X, points[1].Y);
                    }
                    else
                    {
                        target.blxk(MathUtil2.Lerp(points[0].X, points[1].X, to), MathUtil2.Lerp(points[0].Y, points[1].Y, to));
                    }
                    break;
                case SegmentKind.Quadratic:
                    // There are three cases: the whole curve, its head up to to, or a piece
                    // starting at from.
                    if (0f == from)
                    {
                        if (1f == to)
                        {
                            target.blxl(points[1], points[2]);
                        }
                        else
                        {
                            CurveSubdivider.albd(points, split, to);
                            target.blxl(split[1], split[2]);
                        }
                    }
                    else
                    {
                        // Splits at from and keeps the second half (slots 2..4), which covers
                        // from..1.
                        CurveSubdivider.albd(points, split, from);
                        if (1f == to)
                        {
                            target.blxl(split[3], split[4]);
                        }
                        else
                        {
                            // Rescales to onto that half as (to - from) / (1 - from). For example,
                            // from 0.25 and to 0.75 give 0.5 / 0.75 ≈ 0.667.
                            CurveSubdivider.albd(new ArraySlice<Vector22>(split, 2, 3), splitAgain, (to - from) / (1f - from));
                            target.blxl(splitAgain[1], splitAgain[2]);
                        }
                    }
                    break;
                case SegmentKind.Cubic:
                    if (0f == from)
                    {
                        if (1f == to)
                        {
                            target.blxm(points[1], points[2], points[3]);
                        }
                        else
                        {
                            CurveSubdivider.albi(points, split, to);
                            target.blxm(split[1], split[2], split[3]);
                        }
                    }
                    else
                    {
                        CurveSubdivider.albi(points, split, from);
                        if (1f == to)
                        {
                            target.blxm(split[4], split[5], split[6]);
                        }
                        else
                        {
                            CurveSubdivider.albi(new ArraySlice<Vector22>(split, 3, 4), splitAgain, (to - from) / (1f - from));
                            target.blxm(splitAgain[1], splitAgain[2], splitAgain[3]);
                        }
                    }
                    break;
                default:
                    throw new ArgumentException(ResourceStrings2.GetString(-922952958));
            }
        }
    }

    private Vector22[] GetSegmentPoints(LengthSample sample)
    {
        int count = GetPointCount(sample.kind);
        Vector22[] result = new Vector22[count];
        for (int i = 0; i < count; i++)
        {
            // startIndex is the segment's first point, so a cubic at 5 reads pathPoints 5..8.
            result[i] = pathPoints[(int)sample.startIndex + i];
        }
        return result;
    }

    private int NextSegment(int index)
    {
        // One curve can own many samples with the same startIndex. This skips them all; DrawRange
        // calls it only while a later segment exists.
        uint startIndex = samples[index].startIndex;
        do
        {
            index++;
        }
        while (samples[index].startIndex == startIndex);
        return index;
    }

    private float MeasureQuadratic(ArraySlice<Vector22> curve, float total, int start, int end, int startIndex)
    {
        // Splits only while the parameter span is still wide and the curve is visibly bent.
        // Otherwise the chord stands in for the arc.
        if (NeedsSubdivision(end - start) && IsQuadraticCurved(curve))
        {
            Vector22[] halves = new Vector22[5];
            int middle = start + end >> 1;
            CurveSubdivider.albb(curve, halves);
            total = MeasureQuadratic(new ArraySlice<Vector22>(halves, 0, 3), total, start, middle, startIndex);
            total = MeasureQuadratic(new ArraySlice<Vector22>(halves, 2, 3), total, middle, end, startIndex);
        }
        else
        {
            // The chord is never longer than the arc, so bent pieces measure slightly short.
            float distance = Vector22.Distance(curve[0], curve[2]);
            float previous = total;
            total += distance;
            // A piece that does not grow the total adds no sample, which keeps lengths strictly
            // increasing for the binary search.
            if (total > previous)
            {
                LengthSample sample = default(LengthSample);
                sample.cumulativeLength = total;
                sample.startIndex = (uint)startIndex;
                sample.kind = SegmentKind.Quadratic;
                sample.encodedT = (uint)end;
                samples.Add(sample);
            }
        }
        return total;
    }

    private float MeasureCubic(ArraySlice<Vector22> curve, float total, int start, int end, int startIndex)
    {
        if (NeedsSubdivision(end - start) && IsCubicCurved(curve))
        {
            Vector22[] halves = new Vector22[7];
            int middle = start + end >> 1;
            CurveSubdivider.albj(curve, halves);
            total = MeasureCubic(new ArraySlice<Vector22>(halves, 0, 4), total, start, middle, startIndex);
            total = MeasureCubic(new ArraySlice<Vector22>(halves, 3, 4), total, middle, end, startIndex);
        }
        else
        {
            float distance = Vector22.Distance(curve[0], curve[3]);
            float previous = total;
            total += distance;
            if (total > previous)
            {
                LengthSample sample = default(LengthSample);
                sample.cumulativeLength = total;
                sample.startIndex = (uint)startIndex;
                sample.kind = SegmentKind.Cubic;
                sample.encodedT = (uint)end;
                samples.Add(sample);
            }
        }
        return total;
    }

    private void Compute()
    {
        Vector22[] segment = new Vector22[4];
        int index = lastPointIndex;
        float total = 0f;
        bool closed = forceClosed;
        bool isFirst = index < 0;
        samples.Clear();
        bool done = false;
        do
        {
            global::SegmentKind kind = walker.blzx(segment, false);
            switch (kind)
            {
                case global::SegmentKind.MoveTo:
                    // On the first pass the first MoveTo starts the contour, and any later MoveTo
                    // ends the pass. The point of that later MoveTo is still stored and becomes
                    // the next pass's start through lastPointIndex.
                    index++;
                    pathPoints.Add(segment[0]);
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        done = true;
                    }
                    break;
                case global::SegmentKind.LineTo:
                    {
                        // Measured from segment[0], but the sample reads its start from
                        // pathPoints[index], so the two must coincide.
                        float distance = Vector22.Distance(segment[0], segment[1]);
                        float previous = total;
                        total += distance;
                        // A zero-length line adds no sample and no point, and index is unchanged.
                        if (total > previous)
                        {
                            LengthSample sample = default(LengthSample);
                            sample.cumulativeLength = total;
                            sample.startIndex = (uint)index;
                            sample.kind = SegmentKind.Line;
                            sample.encodedT = 32767u;
                            samples.Add(sample);
                            pathPoints.Add(segment[1]);
                            index++;
                        }
                        break;
                    }
                case global::SegmentKind.QuadTo:
                    {
                        float previous = total;
                        // Measured over the full 0..32767 range. Points are appended only if the
                        // curve added length, which keeps index on the last stored point.
                        total = MeasureQuadratic(new ArraySlice<Vector22>(segment, 0, 3), total, 0, 32767, index);
                        if (total > previous)
                        {
                            pathPoints.Add(segment[1]);
                            pathPoints.Add(segment[2]);
                            index += 2;
                        }
                        break;
                    }
                case global::SegmentKind.CubicTo:
                    {
                        float previous = total;
                        total = MeasureCubic(new ArraySlice<Vector22>(segment, 0, 4), total, 0, 32767, index);
                        if (total > previous)
                        {
                            pathPoints.Add(segment[1]);
                            pathPoints.Add(segment[2]);
                            pathPoints.Add(segment[3]);
                            index += 3;
                        }
                        break;
                    }
                case global::SegmentKind.Close:
                    // Only the flag changes; no closing edge is measured here.
                    closed = true;
                    break;
                case global::SegmentKind.End:
                    done = true;
                    break;
                default:
                    throw new NotSupportedException(ResourceStrings2.GetString(-923577876));
            }
        }
        while (!done);
        length = total;
        isClosed = closed;
        lastPointIndex = index;
    }

    private int FindSample(float distance, out float fraction)
    {
        GetLength();
        LengthSample key = default(LengthSample);
        key.cumulativeLength = distance;
        int found = samples.BinarySearch(key, new LengthComparer());
        // found ^ (found >> 31) leaves a hit unchanged and turns a miss (the complement of the
        // insertion point) into the first sample longer than distance; for example, -3 becomes 2.
        int index = found ^ found >> 31;
        float startFraction = 0f;
        float startLength = 0f;
        LengthSample sample = samples[index];
        if (index > 0)
        {
            startLength = samples[index - 1].cumulativeLength;
            // Starts from the previous sample's parameter only when it belongs to the same
            // segment; a new segment starts at 0.
            if (samples[index - 1].startIndex == sample.startIndex)
            {
                startFraction = samples[index - 1].GetFraction();
            }
        }
        // Interpolates linearly between the two samples. For example, a previous sample at length
        // 10 and parameter 0.5, this one at 14 and 1.0, and distance 12 give 0.5 + 0.5 × 2 / 4 =
        // 0.75. The divisor is never zero.
        fraction = startFraction + (sample.GetFraction() - startFraction) * (distance - startLength) / (sample.cumulativeLength - startLength);
        return index;
    }

    private void DrawSegment(LengthSample sample, float from, float to, PathGeometry2 target)
    {
        DrawSegment(GetSegmentPoints(sample), sample.kind, from, to, target);
    }

    private sealed class LengthComparer : IComparer<LengthSample>
    {
        public int Compare(LengthSample x, LengthSample y)
        {
            return x.cumulativeLength.CompareTo(y.cumulativeLength);
        }
    }

    private struct LengthSample
    {
        public float cumulativeLength;

        public uint startIndex;

        public uint encodedT;

        public SegmentKind kind;

        public float GetFraction()
        {
            return DecodeT(encodedT);
        }
    }

    private enum SegmentKind
    {
        Line,
        Quadratic,
        Cubic
    }
}
