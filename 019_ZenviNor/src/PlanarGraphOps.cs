/*
 * Graph routines over linked chains of ElementNode3 and rings of Region2. They check and set
 * per-node state along a chain, reorder chains, split shapes at their intersection points and
 * record crossings, drive a Worklist through filtering and transfer, and trace face boundaries
 * into a MeshBuilder4. NoValue is the shared marker for an absent winding or position. Chain
 * routines follow GetNext until null and use the first node without a test, so they need a
 * non-null root. The Process methods pick a start constraint, walk boundary segments while the
 * builder stays open, and resume at branch points kept on an explicit stack.
 */
using System;
using System.Collections.Generic;

internal sealed class PlanarGraphOps {
    /// <summary>
    /// One above int.MinValue; compared by value as the absent marker for windings, X positions and
    /// the winding output of WalkFaceRing.
    /// </summary>
    private const int NoValue = -2147483647;

    /// <summary>
    /// Starts at the span between a and b on a's face and returns a region of that ring, with its
    /// winding in c; a missing span gives null and c = NoValue. The first loop steps forward until
    /// a region's segment yields a winding other than NoValue. It stops early, with restart set,
    /// once any region starts a new run or the start region comes up a second time. A null next
    /// region returns null and leaves c and g unchanged.
    /// </summary>
    public static Region2 WalkFaceRing(SurfaceNode a, SurfaceNode b, ref int c, ref bool g) {
        Region2 region = a.GetFace().CreateSpanBetween(a, b);
        if (region == null) {
            c = NoValue;
            return null;
        }
        Region2 start = region;
        bool passedStart = false;
        bool newRun = false;
        bool restart = false;
        int winding = NoValue;
        do {
            region = region.GetNext();
            if (region == null) {
                return null;
            }
            // newRun is sticky: after one region starts a new run, restart holds at every later
            // check, so the loop breaks at that region.
            newRun |= region.StartsNewRun();
            // & binds tighter than ||, so this reads newRun || (at start && already passed).
            // passedStart is set only after this test, so the first return to start is still
            // examined and the second one ends the loop; the walk can cover nearly two laps.
            restart = newRun || ReferenceEquals(region, start) & passedStart;
            if (restart) break;
            passedStart |= ReferenceEquals(region, start);
            winding = region.GetSegment().GetWindingValue(region);
        } while (winding == NoValue);
        // On restart the walk makes one full lap from the stopping region. For each region it
        // takes the lighter constraint of the region's two nodes, uses its X position or, when
        // that is NoValue, Resolve(), and keeps the last value that is not NoValue. A lap that
        // finds none leaves winding at NoValue. The lap ends back at the stopping region, and that
        // region is returned.
        if (restart) {
            start = region;
            winding = NoValue;
            do {
                SurfaceNode first = region.GetFirst();
                SurfaceNode second = region.GetSecond();
                ConstraintNode edge = first.SelectLighter(second);
                int value = edge.GetXPosition();
                if (value == NoValue) {
                    value = edge.Resolve();
                }
                if (value != NoValue) {
                    region.GetSegment();
                    winding = value;
                }
                region = region.GetNext();
            } while (!ReferenceEquals(region, start));
        }
        // g is true only when no region in the walk started a new run; c receives the winding from
        // whichever loop ran last.
        g = !newRun;
        c = winding;
        return region;
    }
    /// <summary>
    /// Rebuilds the chain that starts at a. Nodes whose GetCount is zero are dropped, and each kept
    /// node gets its locked flag set to b when visible and to c otherwise. Kept nodes are sorted
    /// with ListOrderComparer, relinked in that order with a null tail, and the first becomes both
    /// the owner's source and the new a. With no kept node the method returns false and changes no
    /// link, no flag and not a.
    /// </summary>
    public static bool LinkSortedChain(ref ElementNode3 a, bool b, bool c) {
        ElementNode3 node = a;
        List<ElementNode3> items = new List<ElementNode3>();
        do {
            if (node.GetCount() != 0) {
                node.SetLocked(node.IsVisible() ? b : c);
                items.Add(node);
            }
            node = node.GetNext();
        } while (node != null);
        int count = items.Count;
        if (count == 0) {
            return false;
        }
        // A single node needs no sort; it is still relinked below and given a null next.
        if (count > 1) {
            items.Sort(new ListOrderComparer(items));
        }
        node = items[0];
        ElementNode3 head = node;
        node.GetOwner().SetSource(head);
        a = head;
        for (int i = 1; i < count; i++) {
            ElementNode3 next = items[i];
            node.SetNext(next);
            node = next;
        }
        node.SetNext(null);
        return true;
    }
    /// <summary>
    /// Splits the pieces of two chains at their intersection points and records crossings in c. For
    /// different chains, a top below b's bottom by the ULP test gives false, and unequal bounds
    /// give true with no work. Otherwise, including when a and b are the same chain, each outer
    /// piece of a is paired with inner pieces of b. Only pairs whose bounds info is equal are
    /// intersected. Every path that reaches the scan returns true.
    /// </summary>
    public static bool ApplyBooleanOperation(ElementNode3 a, ElementNode3 b, Worklist c) {
        if (!ReferenceEquals(a, b)) {
            BoundingBox3 boundsA = a.GetBounds();
            float topA = boundsA.MaxY();
            BoundingBox3 boundsB = b.GetBounds();
            if (NumericComparer.IsBelowByUlps(topA, boundsB.MinY())) {
                return false;
            }
            if (!BoundingBox3.AreEqual(a.GetBounds(), b.GetBounds())) {
                return true;
            }
        }
        ShapeCursor outer = new ShapeCursor();
        outer.SetShapeData(a);
        do {
            ShapeCursor inner = new ShapeCursor();
            inner.SetShapeData(b);
            // For the same chain the inner cursor is placed from the outer one by AdvanceFrom, and
            // that outer piece is skipped when AdvanceFrom returns false. For different chains the
            // inner cursor is set to b again for each outer piece.
            if (!ReferenceEquals(a, b) || inner.AdvanceFrom(outer)) {
                do {
                    if (BoundingBox3.AreEqual(outer.GetBoundsInfo(), inner.GetBoundsInfo())) {
                        int count = 0;
                        IntersectionList hits = new IntersectionList();
                        bool swapped = false;
                        Curve3 outerCurve = new Curve3();
                        Curve3 innerCurve = new Curve3();
                        BilinearPatch outerPatch = new BilinearPatch();
                        BilinearPatch innerPatch = new BilinearPatch();
                        // Dispatch on the pair of orientations. A horizontal or vertical piece is
                        // passed as its bound range, current coordinate and change flag, and the
                        // other shape as parts. swapped marks calls that take the inner shape
                        // first. For example, outer Horizontal with inner Curved calls
                        // IntersectCurvedHorizontal with the inner parts, so outer hits are read
                        // from list 1. An orientation outside these cases leaves count at 0.
                        switch (outer.GetOrientation()) {
                        case Orientation2.Horizontal:
                            swapped = true;
                            switch (inner.GetOrientation()) {
                            case Orientation2.Horizontal:
                            case Orientation2.Vertical:
                            case Orientation2.Straight:
                                count = hits.IntersectStraightHorizontal(inner.GetShapeParts(), outer.GetBoundsLeft(), outer.GetBoundsRight(), outer.GetCurrentTop(), outer.IsLeftChanged());
                                break;
                            case Orientation2.Curved:
                                count = hits.IntersectCurvedHorizontal(inner.GetShapeParts(), outer.GetBoundsLeft(), outer.GetBoundsRight(), outer.GetCurrentTop(), outer.IsLeftChanged());
                                break;
                            case Orientation2.Patch:
                                count = hits.IntersectPatchHorizontal(inner.GetShapeParts(), outer.GetBoundsLeft(), outer.GetBoundsRight(), outer.GetCurrentTop(), outer.IsLeftChanged());
                                break;
                            }
                            break;
                        case Orientation2.Vertical:
                            swapped = true;
                            switch (inner.GetOrientation()) {
                            case Orientation2.Horizontal:
                            case Orientation2.Vertical:
                            case Orientation2.Straight:
                                count = hits.IntersectStraightVertical(inner.GetShapeParts(), outer.GetBoundsTop(), outer.GetBoundsBottom(), outer.GetCurrentLeft(), outer.IsTopChanged());
                                break;
                            case Orientation2.Curved:
                                count = hits.IntersectCurvedVertical(inner.GetShapeParts(), outer.GetBoundsTop(), outer.GetBoundsBottom(), outer.GetCurrentLeft(), outer.IsTopChanged());
                                break;
                            case Orientation2.Patch:
                                count = hits.IntersectPatchVertical(inner.GetShapeParts(), outer.GetBoundsTop(), outer.GetBoundsBottom(), outer.GetCurrentLeft(), outer.IsTopChanged());
                                break;
                            }
                            break;
                        case Orientation2.Straight:
                            switch (inner.GetOrientation()) {
                            case Orientation2.Horizontal:
                                count = hits.IntersectStraightHorizontal(outer.GetShapeParts(), inner.GetBoundsLeft(), inner.GetBoundsRight(), inner.GetCurrentTop(), inner.IsLeftChanged());
                                break;
                            case Orientation2.Vertical:
                                count = hits.IntersectStraightVertical(outer.GetShapeParts(), inner.GetBoundsTop(), inner.GetBoundsBottom(), inner.GetCurrentLeft(), inner.IsTopChanged());
                                break;
                            case Orientation2.Straight:
                                count = hits.IntersectStraights(outer.GetShapeParts(), inner.GetShapeParts());
                                break;
                            case Orientation2.Curved:
                                swapped = true;
                                count = hits.IntersectCurvedStraight(inner.GetShapeParts(), outer.GetShapeParts());
                                break;
                            case Orientation2.Patch:
                                swapped = true;
                                count = hits.IntersectPatchStraight(inner.GetShapeParts(), outer.GetShapeParts());
                                break;
                            }
                            break;
                        case Orientation2.Curved:
                            switch (inner.GetOrientation()) {
                            case Orientation2.Horizontal:
                                count = hits.IntersectCurvedHorizontal(outer.GetShapeParts(), inner.GetBoundsLeft(), inner.GetBoundsRight(), inner.GetCurrentTop(), inner.IsLeftChanged());
                                break;
                            case Orientation2.Vertical:
                                count = hits.IntersectCurvedVertical(outer.GetShapeParts(), inner.GetBoundsTop(), inner.GetBoundsBottom(), inner.GetCurrentLeft(), inner.IsTopChanged());
                                break;
                            case Orientation2.Straight:
                                count = hits.IntersectCurvedStraight(outer.GetShapeParts(), inner.GetShapeParts());
                                break;
                            case Orientation2.Curved:
                                count = hits.IntersectCurves(outerCurve.FromShape(outer.GetShapeParts()), innerCurve.FromShape(inner.GetShapeParts()));
                                break;
                            case Orientation2.Patch:
                                swapped = true;
                                count = hits.IntersectCurves(innerPatch.FromShape(inner.GetShapeParts()), outerCurve.FromShape(outer.GetShapeParts()));
                                break;
                            }
                            break;
                        case Orientation2.Patch:
                            switch (inner.GetOrientation()) {
                            case Orientation2.Horizontal:
                                count = hits.IntersectPatchHorizontal(outer.GetShapeParts(), inner.GetBoundsLeft(), inner.GetBoundsRight(), inner.GetCurrentTop(), inner.IsLeftChanged());
                                break;
                            case Orientation2.Vertical:
                                count = hits.IntersectPatchVertical(outer.GetShapeParts(), inner.GetBoundsTop(), inner.GetBoundsBottom(), inner.GetCurrentLeft(), inner.IsTopChanged());
                                break;
                            case Orientation2.Straight:
                                count = hits.IntersectPatchStraight(outer.GetShapeParts(), inner.GetShapeParts());
                                break;
                            case Orientation2.Curved:
                                count = hits.IntersectCurves(outerPatch.FromShape(outer.GetShapeParts()), innerCurve.FromShape(inner.GetShapeParts()));
                                break;
                            case Orientation2.Patch:
                                count = hits.IntersectCurves(outerPatch.FromShape(outer.GetShapeParts()), innerPatch.FromShape(inner.GetShapeParts()));
                                break;
                            }
                            break;
                        }
                        // pending is only a flag, with below 0 meaning nothing stored; pair holds
                        // the outer and inner ring nodes of the first hit that ended a run.
                        int pending = -1;
                        RingNode[] pair = new RingNode[2];
                        for (int n = 0; n < count; n++) {
                            Vector22 param = hits.GetEntry(n).GetParameter();
                            // A hit is exact when both parameter components are whole numbers,
                            // such as (2, 0) but not (2.5, 0). Exact hits pass the parameter to
                            // FindOrSplitAt, and the others look up by hit alone.
                            bool exact = param.X == Math.Floor(param.X) && param.Y == Math.Floor(param.Y);
                            // Outer hits come from list 1 when swapped and from list 0 otherwise,
                            // and inner hits from the other list, so first is always on the outer
                            // shape and second on the inner one.
                            RingNode first = exact ? outer.GetResourceHandle().FindOrSplitAt(hits[swapped ? 1 : 0][n], param) : outer.GetResourceHandle().FindOrSplitAt(hits[swapped ? 1 : 0][n]);
                            RingNode second;
                            if (!exact) {
                                second = inner.GetResourceHandle().FindOrSplitAt(hits[swapped ? 0 : 1][n]);
                            } else {
                                second = inner.GetResourceHandle().FindOrSplitAt(hits[swapped ? 0 : 1][n], param);
                            }
                            // Nodes not yet joined are spliced together when first can find a
                            // previous node for second. If their values differ, both ring lists
                            // are disabled whether or not the splice happened.
                            if (!first.Contains(second)) {
                                RingNode previous = first.FindPrevious(second);
                                if (previous != null) {
                                    first.GetList().TrySplice(second.GetList());
                                    first.SpliceBetween(second, previous);
                                }
                                if (first.GetValue() != second.GetValue()) {
                                    first.GetList().Disable();
                                    second.GetList().Disable();
                                }
                            }
                            // Run-end hits are handled in pairs: the first is stored and the next
                            // closes the pair. A crossing is added only when both outer nodes and
                            // both inner nodes lie on different lists and neither outer list has
                            // an empty edge list; every closing hit clears pending. For example,
                            // run ends at hits 1 and 3 add a crossing from hit 1's nodes to hit
                            // 3's.
                            if (hits.IsRunEnd(n)) {
                                if (pending < 0) {
                                    pair[0] = first;
                                    pair[1] = second;
                                    pending = n;
                                } else if (ReferenceEquals(pair[0].GetList(), first.GetList())) {
                                    pending = -1;
                                } else if (ReferenceEquals(pair[1].GetList(), second.GetList())) {
                                    pending = -1;
                                } else {
                                    // The pair is already in outer/inner order, because the
                                    // lookups above read the hit lists in that order.
                                    if (pair[0].GetList().IsEdgeListEmpty()) {
                                        pending = -1;
                                    } else if (first.GetList().IsEdgeListEmpty()) {
                                        pending = -1;
                                    } else {
                                        c.AddCrossing(pair[0], first, pair[1], second);
                                        pending = -1;
                                    }
                                }
                            }
                        }
                    }
                } while (inner.Advance());
            }
        } while (outer.Advance());
        return true;
    }
    /// <summary>
    /// ORs AnyFlag over every node; |= does not short-circuit, so AnyFlag is called on each node
    /// even after one returns true.
    /// </summary>
    public static bool AnyChainFlagSet(ElementNode3 root) {
        ElementNode3 a = root;
        bool b = false;
        do {
            b |= a.AnyFlag();
            a = a.GetNext();
        } while (a != null);
        return b;
    }
    /// <summary>
    /// True only if every node reports AllReady; it returns at the first node that does not.
    /// </summary>
    public static bool CheckChainTypeC(ElementNode3 root) {
        ElementNode3 a = root;
        do {
            if (!a.AllReady()) {
                return false;
            }
            a = a.GetNext();
        } while (a != null);
        return true;
    }
    /// <summary>
    /// Same walk as CheckChainTypeC, but testing AllVisible.
    /// </summary>
    public static bool CheckChainTypeD(ElementNode3 root) {
        ElementNode3 a = root;
        do {
            if (!a.AllVisible()) {
                return false;
            }
            a = a.GetNext();
        } while (a != null);
        return true;
    }
    /// <summary>
    /// Calls Finish on each node from head to tail.
    /// </summary>
    public static void ClearChainState(ElementNode3 root) {
        ElementNode3 a = root;
        do {
            a.Finish();
            a = a.GetNext();
        } while (a != null);
    }
    /// <summary>
    /// Same walk, testing AllMarked; TryApplyOperation uses it as its last check after
    /// ClearChainState.
    /// </summary>
    private static bool CheckChainMarked(ElementNode3 root) {
        ElementNode3 a = root;
        do {
            if (!a.AllMarked()) {
                return false;
            }
            a = a.GetNext();
        } while (a != null);
        return true;
    }
    /// <summary>
    /// Runs a fixed sequence on the worklist and on a's chain and returns false as soon as any step
    /// reports failure. The steps are: readiness and chain checks, a pushed level with filtering,
    /// bounded filter passes, level pops with resolving, a bounded transfer through a second
    /// worklist, then clearing the chain state. True means every step passed and every node ends
    /// AllMarked. Steps already applied stay applied when a later one fails.
    /// </summary>
    public static bool TryApplyOperation(ElementNode3 a, Worklist geomIntPerf) {
        int i;
        Worklist b, c;
        // The owner is read before any step runs, and the second worklist is built for it.
        ParseState4 owner = a.GetOwner();
        if (!geomIntPerf.IsReady()) {
            return false;
        }
        if (!PlanarGraphOps.CheckChainTypeC(a)) {
            return false;
        }
        if (!PlanarGraphOps.CheckChainTypeD(a)) {
            return false;
        }
        geomIntPerf.PushLevel();
        if (!geomIntPerf.FilterNow()) {
            return false;
        }
        // Loop budget. The filter pass may ask for more work at most twice; a third request
        // returns false.
        i = 3;
        while (true) {
            bool c0 = false;
            if (!geomIntPerf.FilterPass(ref c0)) {
                return false;
            }
            if (!c0) {
                break;
            }
            i--;
            if (i == 0) {
                return false;
            }
            PlanarGraphOps.CheckChainTypeD(a);
        }
        // When PopLevel reports true, one more filter pass runs, followed by fresh readiness and
        // AllReady checks.
        if (geomIntPerf.PopLevel()) {
            bool bits = false;
            if (!geomIntPerf.FilterPass(ref bits)) {
                return false;
            }
            if (!geomIntPerf.IsReady()) {
                return false;
            }
            if (!PlanarGraphOps.CheckChainTypeC(a)) {
                return false;
            }
            PlanarGraphOps.CheckChainTypeD(a);
        }
        if (!geomIntPerf.IsReady()) {
            return false;
        }
        geomIntPerf.ResolveTop();
        // When any chain node has a flag set, an extra level is popped and the top is resolved
        // again, and this second resolve must succeed. Otherwise a single pop takes its place. One
        // more pop follows in either case.
        if (PlanarGraphOps.AnyChainFlagSet(a)) {
            geomIntPerf.PopLevel();
            if (!geomIntPerf.IsReady()) {
                return false;
            }
            if (!geomIntPerf.ResolveTop()) {
                return false;
            }
        }
        else {
            geomIntPerf.PopLevel();
        }
        geomIntPerf.PopLevel();
        b = new Worklist(owner);
        // Transfer budget. The first round draws from geomIntPerf because b is empty, and later
        // rounds draw from b. The counter goes 3, 2, 1, 0, and reaching 0 returns false. So b must
        // be empty after the first or second transfer; a third round fails even if it empties b.
        i = 3;
        do {
            c = b.IsEmpty() ? geomIntPerf : b;
            if (!c.PrepareMain()) {
                return false;
            }
            if (!c.Transfer(b)) {
                return false;
            }
            if (--i <= 0) {
                return false;
            }
        } while (!b.IsEmpty());
        PlanarGraphOps.ClearChainState(a);
        if (!PlanarGraphOps.CheckChainMarked(a)) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Pops branch points from stack until one yields a segment to trace next. That segment goes to
    /// path2traverse, with path and converge set to its two nodes, and the popped node is pushed
    /// back so it is visited again. A null path2traverse means stop: the stack ran out, or a ring
    /// or winding was missing. The result is false only when ApplyWinding fails.
    /// </summary>
    public static bool TryPopNextCandidate(List<SurfaceNode> stack, ref SurfaceNode path, ref SurfaceNode converge, ref CurveSegment path2traverse) {
        while (stack.Count != 0) {
            Region2 solution;
            CurveSegment segment;
            bool p2r;
            CurveSegment found;
            SurfaceNode lop = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            // Here the path node comes from the previous half-edge's list and the segment from
            // that node's face; PopNextCandidate uses the next half-edge and the popped node's own
            // face.
            path = lop.GetHalfEdges().GetPrevious().GetList();
            segment = path.GetFace();
            SurfaceNode lw1, lw2;
            int lie, ie;
            bool il = true;
            converge = null;
            Region2 crossing = segment.FindCrossing(path, ref path, ref converge, ref il);
            // A crossing found on the segment is taken at once, and the popped node goes back on
            // the stack for a later pass.
            if (crossing != null) {
                path = crossing.GetFirst();
                converge = crossing.GetSecond();
                stack.Add(lop);
                path2traverse = crossing.GetSegment();
                return true;
            }
            // When FindCrossing finds no crossing and leaves il true, the popped node is dropped
            // and the next one is tried.
            if (!il) {
                int nb3 = 0;
                p2r = false;
                solution = PlanarGraphOps.WalkFaceRing(path, converge, ref nb3, ref p2r);
                if (solution == null) {
                    path2traverse = null;
                    return true;
                }
                // A ring with no winding gives no candidate from this node. When p2r is true, the
                // reverse winding offset and limit are read. Either one being NoValue stops the
                // traversal, and a flipped domain swaps them.
                if (nb3 != NoValue) {
                    lie = 0;
                    ie = 0;
                    if (p2r) {
                        segment = solution.GetSegment();
                        lie = segment.GetReverseWindingOffset(solution);
                        if (lie == NoValue) {
                            path2traverse = null;
                            return true;
                        }
                        ie = segment.GetReverseWindingLimit(solution);
                        if (ie == NoValue) {
                            path2traverse = null;
                            return true;
                        }
                        if (segment.IsDomainFlipped()) {
                            MathUtil2.Swap(ref lie, ref ie);
                        }
                    }
                    found = null;
                    Region2 col1 = solution;
                    // Visits every ring region except solution itself and ends on coming back to
                    // it. ComputeIntervals carries lie and ie by reference from region to region,
                    // so the visiting order matters. The first unmarked region qualifies when p2r
                    // is set or its lighter constraint has a known X position. ApplyWinding still
                    // runs on every later unmarked region.
                    while (!ReferenceEquals(solution = solution.GetNext(), col1)) {
                        segment = solution.GetSegment();
                        lw1 = solution.GetFirst();
                        lw2 = solution.GetSecond();
                        int j = 0;
                        int k = 0;
                        int p1n = 0;
                        int p1i = 0;
                        if (p2r) {
                            segment.ComputeIntervals(lw1, lw2, ref lie, ref ie, ref j, ref k, ref p1n, ref p1i);
                        }
                        if (!segment.IsMarkedSpan(solution)) {
                            if (found == null) {
                                if (p2r || lw1.SelectLighter(lw2).GetXPosition() != NoValue) {
                                    found = segment;
                                    path = lw1;
                                    converge = lw2;
                                }
                            }
                            if (p2r) {
                                SurfaceNode lw3 = null;
                                if (!segment.ApplyWinding(j, k, p1n, p1i, solution, ref lw3)) {
                                    return false;
                                }
                            }
                        }
                    }
                    if (found != null) {
                        stack.Add(lop);
                        path2traverse = found;
                        return true;
                    }
                }
            }
        }
        path2traverse = null;
        return true;
    }
    /// <summary>
    /// Same search as TryPopNextCandidate, but it returns the segment itself, or null when the
    /// stack runs out or the ring is missing. Only the reverse winding offset is read, with no
    /// NoValue test, and this variant has no failure result.
    /// </summary>
    public static CurveSegment PopNextCandidate(List<SurfaceNode> stack, ref SurfaceNode path, ref SurfaceNode converge) {
        while (stack.Count != 0) {
            Region2 solution;
            CurveSegment segment;
            SurfaceNode lop = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            segment = lop.GetFace();
            // The segment comes from the popped node's face and path from the next half-edge's
            // list, the reverse of TryPopNextCandidate.
            path = lop.GetHalfEdges().GetNext().GetList();
            bool p2r;
            CurveSegment found;
            SurfaceNode lw1, lw2;
            int ie;
            bool il = true;
            converge = null;
            Region2 crossing = segment.FindCrossing(path, ref path, ref converge, ref il);
            if (crossing != null) {
                path = crossing.GetFirst();
                converge = crossing.GetSecond();
                stack.Add(lop);
                return crossing.GetSegment();
            }
            if (!il) {
                int nb4 = 0;
                p2r = false;
                solution = PlanarGraphOps.WalkFaceRing(path, converge, ref nb4, ref p2r);
                if (solution == null) {
                    return null;
                }
                if (nb4 != NoValue) {
                    ie = 0;
                    if (p2r) {
                        segment = solution.GetSegment();
                        ie = segment.GetReverseWindingOffset(solution);
                    }
                    found = null;
                    Region2 col1 = solution;
                    while (!ReferenceEquals(solution = solution.GetNext(), col1)) {
                        segment = solution.GetSegment();
                        lw1 = solution.GetFirst();
                        lw2 = solution.GetSecond();
                        int k = 0;
                        if (p2r) {
                            segment.ComputeIntervals(lw1, lw2, ref k, ref ie);
                        }
                        if (!segment.IsMarkedSpan(solution)) {
                            if (found == null) {
                                if (p2r || lw1.SelectLighter(lw2).GetXPosition() != NoValue) {
                                    found = segment;
                                    path = lw1;
                                    converge = lw2;
                                }
                            }
                            if (p2r) {
                                SurfaceNode lw3 = null;
                                segment.ApplyWinding(k, ie, solution, ref lw3);
                            }
                        }
                    }
                    if (found != null) {
                        stack.Add(lop);
                        return found;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the FirstFree constraint of the first node that is not dirty and has one; null when
    /// no node in the chain does.
    /// </summary>
    public static ConstraintNode FindFirstNonSelfLoop(ElementNode3 a) {
        ElementNode3 b = a;
        do {
            if (!b.IsDirty()) {
                ConstraintNode c = b.FirstFree();
                if (c != null) {
                    return c;
                }
            }
            b = b.GetNext();
        } while (b != null);
        return null;
    }
    /// <summary>
    /// Emits traced boundaries into searchEngine until FindFirstMatch on root returns null. Each
    /// start constraint supplies the segment (its face) and the node pair (its parent, itself).
    /// Pairs accepted by ClassifyPair are walked forward with TraceBoundaryForward. Rejected pairs
    /// push their collected run as a branch point, and TryPopNextCandidate resumes from the stack.
    /// Any failed emit, collect or pop returns false. b7 and b9 are declared outside the outer
    /// loop, so their values carry from one start constraint to the next.
    /// </summary>
    public static bool ProcessPendingPrimary(ElementNode3 root, PathGeometry2.ClassifyRule linker, int wtype, int contype, MeshBuilder4 searchEngine) {
        CurveSegment dci;
        SurfaceNode l1d, l2d;
        ConstraintNode start;
        SurfaceNode run;
        bool b7 = false;
        bool b8 = false;
        List<SurfaceNode> wStack;
        CurveSegment n2n;
        ConstraintNode n3n;
        bool b9 = false;
        while (true) {
            start = GeometryHelpers.FindFirstMatch(root);
            if (start == null) {
                break;
            }
            dci = start.GetFace();
            l1d = start.GetParent();
            l2d = start;
            wStack = new List<SurfaceNode>();
            do {
                if (dci.ClassifyPair(l1d, l2d, wtype, contype, linker)) {
                    do {
                        if (!b7 && dci.IsFullyMarked()) {
                            break;
                        }
                        SurfaceNode p1 = l1d;
                        SurfaceNode p2 = l2d;
                        // b8 keeps b9 from before this trace step, so the emit decision below uses
                        // the earlier value.
                        b8 = b9;
                        n2n = dci.TraceBoundaryForward(ref wStack, ref p1, ref p2, ref b7, ref b9, linker, wtype, contype);
                        if (n2n == null) {
                            // When the trace ends with b7 unset, an empty builder, a segment that
                            // is not Closed and a builder that is not closed, the current pair is
                            // emitted as the only piece. Otherwise it is emitted only if b8 was
                            // set. A failed emit returns false.
                            if (!b7 && searchEngine.IsEmpty() && dci.GetMode() != SegmentKind.Closed && !searchEngine.IsClosed()) {
                                if (dci.EmitSegment(l1d, l2d, searchEngine)) {
                                    break;
                                }
                                return false;
                            }
                            if (!b8 || dci.EmitSegment(l1d, l2d, searchEngine)) {
                                break;
                            }
                            return false;
                        }
                        if (!dci.EmitSegment(l1d, l2d, searchEngine)) {
                            return false;
                        }
                        dci = n2n;
                        l1d = p1;
                        l2d = p2;
                    } while (!searchEngine.IsClosed() && (!b7 || !l1d.SelectLighter(l2d).IsVisited()));
                    // A walk that stops on an ordered pair whose constraint is still unvisited
                    // emits that last pair and marks the edge, so a later walk does not emit it
                    // again.
                    if (dci.IsOrdered(l1d, l2d) && !searchEngine.IsClosed()) {
                        n3n = l1d.SelectLighter(l2d);
                        if (!n3n.IsVisited()) {
                            if (!dci.EmitSegment(l1d, l2d, searchEngine)) {
                                return false;
                            }
                            dci.MarkEdge(n3n);
                        }
                    }
                    searchEngine.Flush();
                } else {
                    run = null;
                    if (!dci.CollectRuns(l1d, l2d, ref run)) {
                        return false;
                    }
                    // A run goes on the stack only when IsMarked2 is false, and it is marked with
                    // SetMarked as it is pushed.
                    if (run != null && !run.IsMarked2()) {
                        run.SetMarked(true);
                        wStack.Add(run);
                    }
                }
                if (!PlanarGraphOps.TryPopNextCandidate(wStack, ref l1d, ref l2d, ref dci)) {
                    return false;
                }
            } while (dci != null);
        }
        return true;
    }
    /// <summary>
    /// Same outer and inner loops as ProcessPendingPrimary, but with no classification rule.
    /// IsOrdered picks the pairs to walk, TraceBoundaryBackward takes the steps, and a null step
    /// ends the walk with no extra emit. PopNextCandidate has no failure result, so only a failed
    /// emit or run collection returns false.
    /// </summary>
    public static bool ProcessPendingSecondary(ElementNode3 root, MeshBuilder4 searchEngine) {
        CurveSegment dci;
        SurfaceNode l1d, l2d;
        ConstraintNode start;
        SurfaceNode run;
        List<SurfaceNode> wStack;
        bool b7 = false;
        while (true) {
            start = GeometryHelpers.FindFirstMatch(root);
            if (start == null) {
                break;
            }
            dci = start.GetFace();
            l1d = start.GetParent();
            l2d = start;
            wStack = new List<SurfaceNode>();
            do {
                if (dci.IsOrdered(l1d, l2d)) {
                    CurveSegment n1n;
                    ConstraintNode path3r;
                    do {
                        if (!b7 && dci.IsFullyMarked()) {
                            break;
                        }
                        SurfaceNode p1 = l1d;
                        SurfaceNode p2 = l2d;
                        n1n = dci.TraceBoundaryBackward(wStack, ref p1, ref p2, ref b7);
                        if (n1n == null) {
                            break;
                        }
                        if (!dci.EmitSegment(l1d, l2d, searchEngine)) {
                            return false;
                        }
                        dci = n1n;
                        l1d = p1;
                        l2d = p2;
                    } while (!searchEngine.IsClosed() && (!b7 || !l1d.SelectLighter(l2d).IsVisited()));
                    if (dci.IsOrdered(l1d, l2d) && !searchEngine.IsClosed()) {
                        path3r = l1d.SelectLighter(l2d);
                        if (!path3r.IsVisited()) {
                            if (!dci.EmitSegment(l1d, l2d, searchEngine)) {
                                return false;
                            }
                            dci.MarkEdge(path3r);
                        }
                    }
                    searchEngine.Flush();
                } else {
                    run = null;
                    if (!dci.CollectRuns(l1d, l2d, ref run)) {
                        return false;
                    }
                    if (run != null && !run.IsMarked2()) {
                        run.SetMarked(true);
                        wStack.Add(run);
                    }
                }
                dci = PlanarGraphOps.PopNextCandidate(wStack, ref l1d, ref l2d);
            } while (dci != null);
        }
        return true;
    }
    /// <summary>
    /// Emits walks from each FindFirstNonSelfLoop start until none is left, with no branch stack. i
    /// is a step budget shared by all walks: it starts at 1,000,000, and the 1,000,001st step
    /// returns false.
    /// </summary>
    public static bool ProcessRemainingCandidates(ElementNode3 root, MeshBuilder4 searchEngine) {
        SurfaceNode l1d, l2d;
        ConstraintNode ge;
        CurveSegment dci;
        bool b6 = false;
        int i = 1000000;
        while (true) {
            ge = PlanarGraphOps.FindFirstNonSelfLoop(root);
            if (ge == null) {
                break;
            }
            dci = ge.GetFace();
            l1d = ge.GetParent();
            l2d = ge;
            do {
                if (--i < 0) {
                    return false;
                }
                if (!b6 && dci.IsFullyMarked()) {
                    break;
                }
                CurveSegment n1n;
                SurfaceNode p1 = l1d;
                SurfaceNode p2 = l2d;
                n1n = dci.TraceBoundaryRefined(ref p1, ref p2, ref b6);
                if (n1n == null) {
                    break;
                }
                if (!dci.EmitSegment(l1d, l2d, searchEngine)) {
                    return false;
                }
                dci = n1n;
                l1d = p1;
                l2d = p2;
            } while (!searchEngine.IsClosed() && (!b6 || !l1d.SelectLighter(l2d).IsVisited()));
            // After a walk, the builder must be closed or the walk must end on a visited
            // constraint; otherwise the method returns false.
            if (!searchEngine.IsClosed() && !l1d.SelectLighter(l2d).IsVisited()) {
                return false;
            }
            searchEngine.Flush();
        }
        return true;
    }
}
