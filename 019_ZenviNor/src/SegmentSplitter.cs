/*
 * Breaks a path into a list of edge segments scaled by a shift, optionally clipping it to a
 * rectangle first. Subdivide walks the path with a CurveWalker. Line-only paths go through
 * SubdivideLines, which builds segments directly. Other paths send lines through AddLine,
 * quadratics through AddSplitQuads or AddQuad, and cubics through AddCubic. When clipping, curves
 * are fed into a StripBuffer and whatever it emits is pulled out by DrainBuffer. Segments
 * accumulate in one list across calls, and every Add helper reuses the shift saved by Subdivide.
 */
using System;
using System.Collections.Generic;

internal sealed class SegmentSplitter
{
    /// <summary>
    /// Saved by Subdivide for the Add helpers, which read it at call time, so DrainBuffer called on
    /// its own uses the shift of the last Subdivide.
    /// </summary>
    private int shift;

    /// <summary>
    /// Never cleared here, so repeated Subdivide calls append and the returned counts are
    /// cumulative.
    /// </summary>
    private List<LinkedPoint> segments = new List<LinkedPoint>();

    public SegmentSplitter()
    {
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers see later additions.
    /// </summary>
    public List<LinkedPoint> GetSegments()
    {
        return segments;
    }

    /// <summary>
    /// Returns segments.Count after this path's segments are added, including any from earlier
    /// calls. Move and Close entries add nothing, and any other unexpected kind throws
    /// InvalidOperationException.
    /// </summary>
    public int Subdivide(PathGeometry2 path, IntRect clip, int shift, bool clipToRect)
    {
        this.shift = shift;
        if (path.blwq() == GeometryType.Lines)
        {
            return SubdivideLines(path, clip, shift, clipToRect);
        }

        Vector22[] points;
        int index;
        StripBuffer buffer;
        int part;
        SegmentKind kind;
        PathGeometry2.CurveWalker walker = new PathGeometry2.CurveWalker(path, true);
        points = new Vector22[4];
        if (clipToRect)
        {
            FloatRect2 bounds = default(FloatRect2);
            // The clip rectangle is in shifted integer units, and shifting right brings it back to
            // path units: Left 64 with shift 4 becomes 4. The arithmetic shift rounds negatives
            // down, so -5 with shift 1 becomes -3.
            ScaleClipRect(ref bounds, clip, shift);
            buffer = new StripBuffer();
            while ((kind = walker.blzx(points, false)) != SegmentKind.End)
            {
                switch (kind)
                {
                    case SegmentKind.Line:
                        Vector22[] clipped = new Vector22[4];
                        // Each loop pass copies the tail from index onward, and AddLine reads only
                        // its first two points, so pass i adds the edge from clipped[i] to
                        // clipped[i + 1].
                        int count = LineClipper.ClipPolyline(points, bounds, ref clipped);
                        for (index = 0; index < count; index++)
                        {
                            Vector22[] line = new Vector22[4 - index];
                            System.Array.Copy(clipped, index, line, 0, 4 - index);
                            AddLine(line);
                        }

                        break;

                    case SegmentKind.Quad:
                        // The buffer is drained only when this call returns true; otherwise
                        // nothing is added for this curve at this point.
                        if (buffer.ehjg(points, bounds))
                        {
                            DrainBuffer(buffer);
                        }

                        break;

                    case SegmentKind.Cubic:
                        if (buffer.ehjh(points, bounds))
                        {
                            DrainBuffer(buffer);
                        }

                        break;

                    case SegmentKind.Move:
                    case SegmentKind.Close:
                        break;

                    default:
                        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923577876));
                }
            }
        }
        else
        {
            while ((kind = walker.blzx(points, false)) != SegmentKind.End)
            {
                switch (kind)
                {
                    case SegmentKind.Line:
                        AddLine(points);
                        break;

                    case SegmentKind.Quad:
                        // Unclipped quadratics are split first, and each piece is fitted on its
                        // own.
                        AddSplitQuads(points);
                        break;

                    case SegmentKind.Cubic:
                        // Ten points hold at most three cubics sharing endpoints. Piece k starts
                        // at k * 3, so pieces 0, 1 and 2 start at 0, 3 and 6, and the last one
                        // ends at index 9.
                        Vector22[] split = new Vector22[10];
                        // last is the index of the final piece, so the loop runs last + 1 times.
                        int last = CurveSubdivider.albk(points, split);
                        for (part = 0; part <= last; part++)
                        {
                            Vector22[] cubic = new Vector22[4];
                            System.Array.Copy(split, part * 3, cubic, 0, 4);
                            AddCubic(cubic);
                        }

                        break;

                    case SegmentKind.Move:
                    case SegmentKind.Close:
                        break;

                    default:
                        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923577876));
                }
            }
        }

        return segments.Count;
    }

    /// <summary>
    /// Pulls pending segments out of the buffer until it reports End, reusing one points array for
    /// every read. Kinds other than line, quad and cubic are skipped.
    /// </summary>
    public void DrainBuffer(StripBuffer buffer)
    {
        Vector22[] points = new Vector22[4];
        SegmentKind kind;
        while ((kind = buffer.ehji(points)) != SegmentKind.End)
        {
            switch (kind)
            {
                case SegmentKind.Line:
                    AddLine(points);
                    break;

                case SegmentKind.Quad:
                    AddQuad(new ArraySlice<Vector22>(points, 0, 4));
                    break;

                case SegmentKind.Cubic:
                    AddCubic(points);
                    break;
            }
        }
    }

    private static void ScaleClipRect(ref FloatRect2 bounds, IntRect clip, int shift)
    {
        bounds.SetBounds((float)(clip.Left >> shift), (float)(clip.Top >> shift), (float)(clip.Right >> shift), (float)(clip.bldo >> shift));
    }

    /// <summary>
    /// Handles line-only geometry: segments are built inline with no curve fitting, and any curve
    /// kind here throws.
    /// </summary>
    private int SubdivideLines(PathGeometry2 path, IntRect clip, int shift, bool clipToRect)
    {
        SegmentKind kind;
        Vector22[] points;
        int index;
        PathGeometry2.CurveWalker walker = new PathGeometry2.CurveWalker(path, true);
        points = new Vector22[4];
        if (clipToRect)
        {
            FloatRect2 bounds = default(FloatRect2);
            ScaleClipRect(ref bounds, clip, shift);

            while ((kind = walker.blzx(points, false)) != SegmentKind.End)
            {
                switch (kind)
                {
                    case SegmentKind.Line:
                        Vector22[] clipped = new Vector22[4];
                        int count = LineClipper.ClipPolyline(points, bounds, ref clipped);
                        for (index = 0; index < count; index++)
                        {
                            LinkedPoint segment = new LinkedPoint();
                            // Pairs consecutive clipped points into edges; a segment is added only
                            // when InitializeFromPoints returns true.
                            if (segment.InitializeFromPoints(clipped[index], clipped[index + 1], shift))
                            {
                                segments.Add(segment);
                            }
                        }

                        break;

                    case SegmentKind.Move:
                    case SegmentKind.Close:
                        break;

                    default:
                        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923577876));
                }
            }
        }
        else
        {
            while ((kind = walker.blzx(points, false)) != SegmentKind.End)
            {
                switch (kind)
                {
                    case SegmentKind.Line:
                        LinkedPoint segment = new LinkedPoint();
                        if (segment.InitializeFromPoints(points[0], points[1], shift))
                        {
                            segments.Add(segment);
                        }

                        break;

                    case SegmentKind.Move:
                    case SegmentKind.Close:
                        break;

                    default:
                        throw new System.InvalidOperationException(ResourceStrings2.GetString(-923577876));
                }
            }
        }

        return segments.Count;
    }

    /// <summary>
    /// Uses the first two points only; a false return from InitializeFromPoints means the line is
    /// not kept.
    /// </summary>
    private void AddLine(Vector22[] points)
    {
        LinkedPoint segment = new LinkedPoint();
        if (segment.InitializeFromPoints(points[0], points[1], shift))
        {
            segments.Add(segment);
        }
    }

    /// <summary>
    /// Fitted curves go into the same list as plain line segments, so the list mixes segment types.
    /// </summary>
    private void AddCubic(Vector22[] points)
    {
        CurveFitter2 fitter = new CurveFitter2();
        if (fitter.FitControlPoints(points, shift))
        {
            segments.Add(fitter);
        }
    }

    private void AddQuad(ArraySlice<Vector22> points)
    {
        CurveFitter fitter = new CurveFitter();
        if (fitter.Fit(points, shift))
        {
            segments.Add(fitter);
        }
    }

    private void AddSplitQuads(Vector22[] points)
    {
        // Five points hold at most two quadratics sharing an endpoint. Piece k is the three points
        // starting at k * 2, so the pieces start at 0 and 2.
        Vector22[] split = new Vector22[5];
        for (int last = CurveSubdivider.albe(points, split), part = 0; part <= last; part++)
        {
            AddQuad(new ArraySlice<Vector22>(split, part * 2, 3));
        }
    }
}
