/*
 * Converts a path into LineSegment objects, with quadratic and cubic pieces stored as
 * QuadraticSegment and CubicSegment2 in the same list. FlattenPath reads the path node by node. In
 * lines-only mode FlattenLines takes over. Otherwise lines are added directly and curves are split
 * by CurveSubdivider, or, when clipping, passed through a PathStream and FlattenSubpath against
 * bounds shifted right by the shift amount. The Add helpers read the shift from a field, and the
 * segment list is never cleared, so repeated calls accumulate and the returned count is the
 * running total.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Flattens a path into line and curve segments.
/// </summary>
internal sealed class PathFlattener
{
    /// <summary>
    /// Set by FlattenPath and read by AddLine, AddCubic and AddQuadratic; it stays 0 until
    /// FlattenPath runs, so calling FlattenSubpath first applies no shift.
    /// </summary>
    int shift;
    /// <summary>
    /// Shared by every FlattenPath call and never cleared; GetSegments hands out this same list, so
    /// changes made by a caller show up here too.
    /// </summary>
    readonly List<LineSegment> segments = new List<LineSegment>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PathFlattener"/> class.
    /// </summary>
    public PathFlattener()
    {
    }

    /// <summary>
    /// Gets the collected segments.
    /// </summary>
    /// <returns></returns>
    public List<LineSegment> GetSegments()
    {
        return segments;
    }

    /// <summary>
    /// Processes the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="shift">The shift.</param>
    /// <param name="clip">if set to <c>true</c> the segments are clipped to the bounds.</param>
    /// <returns></returns>
    public int FlattenPath(GradientKind path, BoundsValue bounds, int shift, bool clip)
    {
        // Stored before any branch so the Add helpers, including those reached through
        // FlattenSubpath, use this call's shift.
        this.shift = shift;
        // A path in PathMode.LinesOnly goes to a loop that accepts only Line, Start and Close
        // nodes and throws on any curve node.
        if (path.jno() == PathMode.LinesOnly)
        {
            return FlattenLines(path, bounds, shift, clip);
        }
        // One four-entry buffer is passed to every reader call; unclipped lines read only its
        // first two points, while a cubic passes the whole array on.
        PointValue[] points = new PointValue[4];
        GradientKind.PathReader reader = new GradientKind.PathReader(path, true);
        if (clip)
        {
            BoundingBox box = new BoundingBox();
            PathFlattener.SetClipBounds(ref box, bounds, shift);
            // One PathStream serves every curve node of the path; FlattenSubpath runs only when
            // the preceding call on it returns true.
            PathStream subpath = new PathStream();
            while (true)
            {
                NodeFlags kind;
                if ((kind = reader.d(points, false)) == NodeFlags.End)
                    break;
                switch (kind)
                {
                    case NodeFlags.Line:
                    {
                        PointValue[] clipped = new PointValue[4];
                        int count = SegmentMath.ClipSegmentsInto(points, box, ref clipped);
                        for (int index = 0; index < count; index++)
                        {
                            PointValue[] part = new PointValue[4 - index];
                            Array.Copy(clipped, index, part, 0, 4 - index);
                            this.AddLine(part);
                        }
                    }
                        break;
                    case NodeFlags.Quadratic:
                    {
                        if (subpath.d(points, box))
                        {
                            FlattenSubpath(subpath);
                        }
                    }
                        break;
                    case NodeFlags.Cubic:
                    {
                        if (subpath.v(points, box))
                        {
                            FlattenSubpath(subpath);
                        }
                    }
                        break;
                    // Start and Close nodes add nothing, so no closing line is generated here.
                    case NodeFlags.Start:
                        break;
                    case NodeFlags.Close:
                        break;
                    default:
                        // Any other node kind stops flattening with an exception; segments added
                        // before it stay in the list.
                        throw new InvalidOperationException(ResourceStrings.GetString(-1405787947));
                }
            }
        }
        else
        {
            NodeFlags kind;
            while ((kind = reader.d(points, false)) != NodeFlags.End)
            {
                switch (kind)
                {
                    case NodeFlags.Line:
                    {
                        this.AddLine(points);
                    }
                        break;
                    case NodeFlags.Quadratic:
                    {
                        this.AddSubdividedQuadratic(points);
                    }
                        break;
                    case NodeFlags.Cubic:
                    {
                        // Pieces share end points: piece index copies subdivided[index*3] through
                        // [index*3+3], so @add 1 yields pieces 0–3 and 3–6. Ten entries hold at
                        // most three pieces, so the copy stays in bounds only for @add up to 2.
                        PointValue[] subdivided = new PointValue[10];
                        int @add = CurveSubdivider.t(points, subdivided);
                        for (int index = 0; index <= @add; index++)
                        {
                            PointValue[] part = new PointValue[4];
                            Array.Copy(subdivided, index*3, part, 0, 4);
                            this.AddCubic(part);
                        }
                    }
                        break;
                    case NodeFlags.Start:
                        break;
                    case NodeFlags.Close:
                        break;
                    default:
                        throw new InvalidOperationException(ResourceStrings.GetString(-1405787947));
                }
            }
        }
        // The count covers the whole shared list, including segments from earlier calls.
        return segments.Count;
    }

    /// <summary>
    /// Adds the segments of the specified subpath.
    /// </summary>
    /// <param name="subpath">The subpath.</param>
    public void FlattenSubpath(PathStream subpath)
    {
        PointValue[] points = new PointValue[4];
        NodeFlags kind;
        while ((kind = subpath.d(points)) != NodeFlags.End)
        {
            // Unlike FlattenPath, node kinds other than Line, Quadratic and Cubic are skipped
            // silently here instead of throwing.
            switch (kind)
            {
                case NodeFlags.Line:
                    AddLine(points);
                    break;
                case NodeFlags.Quadratic:
                    AddQuadratic(new ArraySlice2<PointValue>(points, 0, 4));
                    break;
                case NodeFlags.Cubic:
                    AddCubic(points);
                    break;
            }
        }
    }

    static void SetClipBounds(ref BoundingBox box, BoundsValue bounds, int shift)
    {
        // Each bound is shifted right arithmetically, rounding toward negative infinity: with
        // shift 4, 1024 becomes 64 and -17 becomes -2.
        box.d(bounds.cli >> shift, bounds.clj >> shift, bounds.clk >> shift, bounds.t >> shift);
    }

    int FlattenLines(GradientKind path, BoundsValue bounds, int shift, bool clip)
    {
        NodeFlags kind;
        PointValue[] points = new PointValue[4];
        GradientKind.PathReader reader = new GradientKind.PathReader(path, true);

        if (clip)
        {
            BoundingBox box = new BoundingBox();
            PathFlattener.SetClipBounds(ref box, bounds, shift);
            while ((kind = reader.d(points, false)) != NodeFlags.End)
            {
                switch (kind)
                {
                    case NodeFlags.Line:
                    {
                        PointValue[] clipped = new PointValue[4];
                        int count = SegmentMath.ClipSegmentsInto(points, box, ref clipped);
                        for (int index = 0; index < count; index++)
                        {
                            LineSegment segment = new LineSegment();
                            // Same pairing as the clipped branch of FlattenPath: piece index joins
                            // clipped[index] and clipped[index+1], so count must not exceed 3 to
                            // stay inside the four-entry array.
                            if (segment.d(clipped[index], clipped[index + 1], shift))
                            {
                                segments.Add(segment);
                            }
                        }
                    }
                        break;
                    case NodeFlags.Start:
                        break;
                    case NodeFlags.Close:
                        break;
                    default:
                        throw new InvalidOperationException(ResourceStrings.GetString(-1405787947));
                }
            }
        }
        else
        {
            while ((kind = reader.d(points, false)) != NodeFlags.End)
            {
                switch (kind)
                {
                    case NodeFlags.Line:
                    {
                        LineSegment segment = new LineSegment();
                        if (segment.d(points[0], points[1], shift))
                        {
                            segments.Add(segment);
                        }
                    }
                        break;
                    case NodeFlags.Start:
                        break;
                    case NodeFlags.Close:
                        break;
                    default:
                        throw new InvalidOperationException(ResourceStrings.GetString(-1405787947));
                }
            }
        }
        return segments.Count;
    }

    void AddLine(PointValue[] points)
    {
        LineSegment segment = new LineSegment();
        // The segment is added only when segment.d returns true; otherwise the line is dropped and
        // the count does not grow.
        if (segment.d(points[0], points[1], shift))
        {
            segments.Add(segment);
        }
    }

    void AddCubic(PointValue[] points)
    {
        CubicSegment2 segment = new CubicSegment2();
        // Same keep-or-drop rule as AddLine, using the shift field.
        if (segment.d(points, shift))
        {
            segments.Add(segment);
        }
    }

    void AddQuadratic(ArraySlice2<PointValue> points)
    {
        QuadraticSegment segment = new QuadraticSegment();
        if (segment.d(points, shift))
        {
            segments.Add(segment);
        }
    }

    void AddSubdividedQuadratic(PointValue[] points)
    {
        PointValue[] subdivided = new PointValue[5];
        int count = CurveSubdivider.d(points, subdivided);
        for (int index = 0; index <= count; index++)
        {
            // Slices start two entries apart, so neighbouring quadratics share an end point: count
            // 1 gives slices at 0 and 2 of the five-entry buffer.
            this.AddQuadratic(new ArraySlice2<PointValue>(subdivided, index*2, 3));
        }
    }
}
