/*
 * Turns path geometry into a flat list of segment kinds and points, then replays that list through
 * a PathBuffer into nodes appended under a root ElementNode3. BuildSegments reads the geometry's
 * commands, drops or snaps near-zero lines, reduces curves with FourPointSolver and closes each
 * subpath. Restart swaps the End marker for a second geometry's segments, and secondSideStart
 * marks where those begin. TryAdvance calls EmitSegments, which starts a node for each subpath
 * with the side of the half it belongs to, splits some curves, and flushes each node when its
 * subpath closes. Any failed numeric check makes emission return false.
 */
using System;
using System.Collections.Generic;

internal sealed class PathPlanner
{
    private ParseState4 parseState;
    private PathGeometry2 geometry;
    private PathBuffer pathBuffer;
    private ElementNode3 rootNode;
    /// <summary>
    /// Shared by all segments: a MoveTo stores its own point, while every other segment stores only
    /// the points after its start, because its start is the previous segment's last point.
    /// </summary>
    private readonly List<Vector22> points = new List<Vector22>();
    private readonly List<float> parameters = new List<float>();
    /// <summary>
    /// Segment kinds in path order, ending with one End marker; EmitSegments walks this list and
    /// steps through points by each kind's CurveMath.cytd count.
    /// </summary>
    private readonly List<SegmentKind> segmentKinds = new List<SegmentKind>();
    /// <summary>
    /// Index of the first segment built after Restart removed the first geometry's End;
    /// EmitSegments switches to the second side on reaching it.
    /// </summary>
    private int secondSideStart;
    private bool isSecondSide;
    private bool isOpen;
    private bool isEmpty;
    /// <summary>
    /// Index 0 is the side of the first geometry and index 1 the side of the geometry given to
    /// Restart, each taken from bit 0 of that geometry's blwr(). Both start equal, so without
    /// Restart the two halves share a side.
    /// </summary>
    private readonly kth[] sides = new kth[2];

    public PathPlanner(MeshBuilder4 geom, ElementNode3 loop, ParseState4 factory)
    {
        this.parseState = factory;
        this.geometry = geom.GetOutput();
        this.pathBuffer = new PathBuffer(loop);
        this.rootNode = loop;
        this.isOpen = false;
        this.Initialize();
    }

    public PathPlanner(PathGeometry2 geom, ElementNode3 loop, ParseState4 factory)
    {
        this.parseState = factory;
        this.geometry = geom;
        this.pathBuffer = new PathBuffer(loop);
        this.rootNode = loop;
        this.isOpen = false;
        this.Initialize();
    }

    public ElementNode3 GetRootNode()
    {
        return this.rootNode;
    }

    public bool IsEmpty()
    {
        return this.isEmpty;
    }

    public kth GetSide()
    {
        kth[] arr = this.sides;
        return arr[this.isSecondSide ? 1 : 0];
    }

    public void Initialize()
    {
        this.isSecondSide = false;
        kth side = (((int)this.geometry.blwr() & 1) != 0) ? kth.Positive : kth.Negative;
        this.sides[0] = side;
        this.sides[1] = side;
        this.isEmpty = false;
        this.secondSideStart = this.BuildSegments();
    }

    public void Restart(PathGeometry2 geom)
    {
        // Removing the trailing End lets the new segments follow the old ones at secondSideStart.
        // If the new geometry has no content, no End is added and isEmpty is set, so TryAdvance
        // returns false.
        this.segmentKinds.RemoveAt(this.segmentKinds.Count - 1);
        this.geometry = geom;
        this.sides[1] = Convert.ToBoolean((int)geom.blwr() & 1) ? kth.Positive : kth.Negative;
        this.BuildSegments();
    }

    public void Flush()
    {
        // Pending buffer output is written before the target is checked; a non-empty target is
        // rebuilt and cleared from the buffer, while an empty one stays as the target.
        this.pathBuffer.FlushPending();
        ElementNode3 items = this.pathBuffer.GetTarget();
        if (items != null && 0 != items.GetCount())
        {
            items.Rebuild();
            this.pathBuffer.SetTarget(null);
        }
    }

    public bool TryAdvance()
    {
        this.isSecondSide = false;
        if (this.isEmpty)
            return false;
        if (!this.EmitSegments())
            return false;
        this.Flush();
        ElementNode3 items = this.pathBuffer.GetTarget();
        if (items != null && 0 != items.GetCount())
        {
            this.rootNode.Detach(items);
        }
        return true;
    }

    private void CloseSubpath(Vector22 lastPoint, Vector22 startPoint)
    {
        // Example: with start (0,0) and last point (10,10), a LineTo back to (0,0) is added and
        // then Close. When the last point is within tolerance of the start, a final LineTo that
        // began exactly at the start is dropped as zero-length. Otherwise the last point is
        // snapped exactly onto the start.
        if (!DoublePoint2.IsWithinTolerance(lastPoint, startPoint))
        {
            this.segmentKinds.Add(SegmentKind.LineTo);
            this.points.Add(startPoint);
        }
        else
        {
            int count = this.segmentKinds.Count;
            int count2 = this.points.Count;
            if (SegmentKind.LineTo == this.segmentKinds[count - 1] && this.points[count2 - 2] == startPoint)
            {
                this.segmentKinds.RemoveAt(this.segmentKinds.Count - 1);
                this.points.RemoveAt(this.points.Count - 1);
            }
            else
            {
                this.points[count2 - 1] = startPoint;
            }
        }
        this.segmentKinds.Add(SegmentKind.Close);
    }

    private bool FlushAndContinue()
    {
        this.Flush();
        return true;
    }

    private int BuildSegments()
    {
        // When blwn() is false the planner is marked empty and nothing is added, not even End.
        if (!this.geometry.blwn())
        {
            this.isEmpty = true;
            return 0;
        }
        PathGeometry2.PathCommandCursor cursor = new PathGeometry2.PathCommandCursor(this.geometry);
        Vector22 startPoint = default(Vector22);
        // array2[0] holds the current point, the end of the last kept segment, and array2[1..3]
        // hold control points for FourPointSolver. The cursor fills array, with a segment's own
        // points from index 1.
        Vector22[] array2 = new Vector22[4];
        Vector22[] array = new Vector22[4];
        // Becomes true once the current subpath has a kept drawing segment; only then does a new
        // MoveTo or the end of input close it.
        bool flag = false;
        SegmentKind kind;
        do
        {
            kind = cursor.blzm(array);
            switch (kind)
            {
                case SegmentKind.MoveTo:
                    if (!this.isOpen && flag)
                    {
                        this.CloseSubpath(array2[0], startPoint);
                    }
                    this.segmentKinds.Add(kind);
                    array[0].cdln();
                    this.points.Add(array[0]);
                    startPoint = (array2[0] = array[0]);
                    flag = false;
                    continue;
                case SegmentKind.LineTo:
                    array[1].cdln();
                    // A line ending within tolerance of the current point is dropped after a line
                    // or a move. After any other kind, the last stored point is moved onto the
                    // line's end instead of adding a segment.
                    if (DoublePoint2.IsWithinTolerance(array2[0], array[1]))
                    {
                        SegmentKind lastKind = this.segmentKinds[this.segmentKinds.Count - 1];
                        if (lastKind == SegmentKind.LineTo || lastKind == SegmentKind.MoveTo)
                        {
                            continue;
                        }
                        array2[0] = array[1];
                        this.points[this.points.Count - 1] = array[1];
                        continue;
                    }
                    break;
                case SegmentKind.QuadTo:
                    array[1].cdln();
                    array[2].cdln();
                    array2[1] = array[1];
                    array2[2] = array[2];
                    // The solver may rewrite array and return a simpler kind; a MoveTo result
                    // means the curve is degenerate, so it is dropped and the current point stays.
                    kind = FourPointSolver.SolveTriangle(array2, ref array);
                    if (kind == SegmentKind.MoveTo)
                    {
                        continue;
                    }
                    break;
                case SegmentKind.CubicTo:
                    array[1].cdln();
                    array[2].cdln();
                    array[3].cdln();
                    array2[1] = array[1];
                    array2[2] = array[2];
                    array2[3] = array[3];
                    kind = FourPointSolver.SolveQuad(array2, ref array);
                    if (kind == SegmentKind.MoveTo)
                    {
                        continue;
                    }
                    break;
                case SegmentKind.Close:
                    this.CloseSubpath(array2[0], startPoint);
                    flag = false;
                    continue;
                case SegmentKind.End:
                    continue;
            }
            this.segmentKinds.Add(kind);
            // cytd gives how many points this kind stores, and the last of them becomes the
            // current point.
            int num = CurveMath.cytd(kind);
            for (int i = 0; i < num; i++)
            {
                this.points.Add(array[1 + i]);
            }
            array2[0] = array[num];
            flag = true;
        }
        while (kind != SegmentKind.End);
        if (!this.isOpen && flag)
        {
            this.CloseSubpath(array2[0], startPoint);
        }
        // The returned value is the index of this End; for example, MoveTo, three LineTo and Close
        // before it give 5.
        this.segmentKinds.Add(SegmentKind.End);
        return this.segmentKinds.Count - 1;
    }

    private bool EmitSegments()
    {
        // num is the index in points of the current segment's start, and num2 is the step from
        // there to the next MoveTo's point: 0 before the first MoveTo, 1 after it. num3 indexes
        // segmentKinds.
        int secondSideStart = this.secondSideStart;
        int num = 0;
        ElementNode3 node = this.pathBuffer.GetTarget();
        int num2 = 0;
        int num3 = 0;
        SegmentKind kind;
        while ((kind = this.segmentKinds[num3]) != SegmentKind.End)
        {
            // Segments from here on came from the geometry passed to Restart, so nodes started
            // after this use sides[1].
            if (num3 == secondSideStart)
            {
                this.isSecondSide = true;
            }
            num3++;
            switch (kind)
            {
                case SegmentKind.MoveTo:
                    if (node != null && 0 != node.GetCount())
                    {
                        if (this.isOpen)
                        {
                            this.Flush();
                        }
                        else if (!this.FlushAndContinue())
                        {
                            return false;
                        }
                    }
                    // After a Close the local node is null, so each closed subpath gets its own
                    // node, appended under the root and made the buffer target.
                    if (node == null)
                    {
                        var item = this.rootNode.Append();
                        this.pathBuffer.SetTarget(node = item);
                    }
                    node.Initialize(this.parseState, this.isSecondSide, this.sides[this.isSecondSide ? 1 : 0] == kth.Positive);
                    num += num2;
                    num2 = 1;
                    continue;
                case SegmentKind.LineTo:
                    {
                        var line = new Vector22[2];
                        this.points.CopyTo(num, line, 0, 2);
                        this.pathBuffer.AddLine(line);
                        break;
                    }
                case SegmentKind.QuadTo:
                    {
                        var quad = new Vector22[3];
                        this.points.CopyTo(num, quad, 0, 3);
                        Vector22 firstEdge = quad[1] - quad[0];
                        Vector22 secondEdge = quad[2] - quad[1];
                        // When cdlb of the two control-polygon edges is negative,
                        // CurveSubdivider.albg splits the quad into five points that form two
                        // quads sharing array[2]; a result of 1 draws the original quad instead.
                        if (firstEdge.cdlb(secondEdge) < 0f)
                        {
                            var array = new Vector22[5];
                            if (CurveSubdivider.albg(quad, array) == 1)
                            {
                                this.pathBuffer.DrawCurve(quad);
                            }
                            else
                            {
                                for (int i = 0; i < array.Length; i++)
                                {
                                    // A split point failing MathUtil2.bznv on either component
                                    // aborts the whole emission.
                                    if (!MathUtil2.bznv(array[i].cdkt) || !MathUtil2.bznv(array[i].cdku))
                                    {
                                        return false;
                                    }
                                    array[i].cdln();
                                }
                                var firstReduced = new Vector22[2];
                                var secondReduced = new Vector22[2];
                                var secondHalf = new List<Vector22>(array).GetRange(2, 3).ToArray();
                                SegmentKind firstKind = FourPointSolver.SolveTriangle(array, ref firstReduced);
                                SegmentKind secondKind = FourPointSolver.SolveTriangle(secondHalf, ref secondReduced);
                                Vector22[] firstPoints = (firstKind != SegmentKind.LineTo) ? array : firstReduced;
                                Vector22[] secondPoints = (secondKind != SegmentKind.LineTo) ? secondHalf : secondReduced;
                                // Each half that reduces to a line uses its reduced points; if
                                // either half is not drawable, the unsplit quad is drawn instead.
                                if (NormalizeSegment(firstKind, firstPoints) && NormalizeSegment(secondKind, secondPoints))
                                {
                                    this.pathBuffer.DrawSegment(firstKind, firstPoints, 0f);
                                    this.pathBuffer.DrawSegment(secondKind, secondPoints, 0f);
                                }
                                else
                                {
                                    this.pathBuffer.DrawCurve(quad);
                                }
                            }
                        }
                        else
                        {
                            this.pathBuffer.DrawCurve(quad);
                        }
                        break;
                    }
                case SegmentKind.CubicTo:
                    {
                        var cubic = new Vector22[4];
                        this.points.CopyTo(num, cubic, 0, 4);
                        var array2 = new float[3];
                        // eyzj writes up to three split parameters into array2 and returns their
                        // count; with none, the four points go to FillPolygon unchanged.
                        int num4 = BilinearPatch.eyzj(cubic, array2);
                        if (num4 == 0)
                        {
                            this.pathBuffer.FillPolygon(cubic);
                            break;
                        }
                        var array3 = new ViewState5[]
                        {
                            new ViewState5(), new ViewState5(), new ViewState5(), new ViewState5()
                        };
                        // All num4 split values are sorted.
                        Array.Sort<float>(array2, 0, num4);
                        // num4 values give num4 + 1 pieces covering 0 to 1. For example, num4 = 2
                        // with 0.7 and 0.3 sorts into the pieces [0,0.3], [0.3,0.7] and [0.7,1]. A
                        // piece that cannot be extracted aborts emission, and IsDirty records
                        // whether its reduced form is drawable.
                        for (int num5 = 0; num5 <= num4; num5++)
                        {
                            ref ViewState5 part = ref array3[num5];
                            part.Bounds[0] = ((num5 != 0) ? array2[num5 - 1] : 0f);
                            part.Bounds[1] = ((num5 >= num4) ? 1f : array2[num5]);
                            if (!BilinearPatch.eyzq(cubic, part.Bounds[0], part.Bounds[1]).eyzt(part.FirstSlots))
                            {
                                return false;
                            }
                            part.Header = FourPointSolver.SolveQuad(part.FirstSlots, ref part.SecondSlots);
                            Vector22[] partPoints = (SegmentKind.CubicTo == part.Header) ? part.FirstSlots : part.SecondSlots;
                            part.IsDirty = NormalizeSegment(part.Header, partPoints);
                        }
                        // Each drawable piece takes over the non-drawable pieces beside it on both
                        // sides, using their outer parameter and end point, and is re-solved if it
                        // grew. Non-drawable pieces are never drawn on their own, so a cubic with
                        // no drawable piece draws nothing.
                        for (int num6 = 0; num6 <= num4; num6++)
                        {
                            ViewState5 current = array3[num6];
                            if (current.IsDirty)
                            {
                                int num7 = num6;
                                while (num7 > 0 && !array3[num7 - 1].IsDirty)
                                {
                                    num7--;
                                }
                                if (num7 < num6)
                                {
                                    current.Bounds[0] = array3[num7].Bounds[0];
                                    current.FirstSlots[0] = array3[num7].FirstSlots[0];
                                }
                                int num8 = num6;
                                // The Math.Min bound keeps num8 + 1 within both the pieces in use
                                // and the four-entry array.
                                while (num8 < Math.Min(num4, array3.Length - 1) && !array3[num8 + 1].IsDirty)
                                {
                                    num8++;
                                }
                                if (num8 > num6)
                                {
                                    current.Bounds[1] = array3[num8].Bounds[1];
                                    current.FirstSlots[3] = array3[num8].FirstSlots[3];
                                }
                                if (num7 < num6 || num8 > num6)
                                {
                                    current.Header = FourPointSolver.SolveQuad(current.FirstSlots, ref current.SecondSlots);
                                }
                                Vector22[] currentPoints = (SegmentKind.CubicTo == current.Header) ? current.FirstSlots : current.SecondSlots;
                                if (!NormalizeSegment(current.Header, currentPoints))
                                {
                                    return false;
                                }
                                this.pathBuffer.DrawSegment(current.Header, currentPoints, 0f);
                            }
                        }
                        break;
                    }
                case SegmentKind.Close:
                    if (!this.FlushAndContinue())
                    {
                        return false;
                    }
                    node = null;
                    continue;
                case SegmentKind.ConicTo:
                    // ConicTo draws nothing but still advances num by its point count.
                    break;
                default:
                    return false;
            }
            num += CurveMath.cytd(kind);
        }
        this.pathBuffer.FlushPending();
        // A node still holding content is flushed unless the path is open; FlushAndContinue always
        // returns true.
        return node == null || 0 == node.GetCount() || this.isOpen || this.FlushAndContinue();
    }

    private static bool NormalizeSegment(SegmentKind kind, Vector22[] segmentPoints)
    {
        // MoveTo is how the solvers mark a degenerate segment, so it is never drawable.
        if (kind == SegmentKind.MoveTo)
        {
            return false;
        }
        for (int i = 0; i <= CurveMath.cytd(kind); i++)
        {
            segmentPoints[i].cdln();
        }
        // Only a LineTo whose ends are within tolerance is rejected; curves pass once their points
        // are processed.
        return SegmentKind.LineTo != kind || !DoublePoint2.IsWithinTolerance(segmentPoints[0], segmentPoints[1]);
    }
}
