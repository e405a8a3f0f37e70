/*
 * Walks linked structures of nodes and vertices for a graph search driven by Stepper, Cursor and
 * Matcher objects. LinkedNode chains are traversed from a head by following jxo() until it returns
 * null, to test, reset, collect or reorder nodes. UnifyNodes pairs the iterator positions of two
 * nodes and connects their Connector objects. RunSearch and RunSimpleSearch take each match from
 * ValueHelpers.FindFirstMatch, follow stepper chains and push branch vertices onto a last-in,
 * first-out pending list, then ask StepWorklist or NextBranch (both built on FindNextStep) where
 * to resume. RunBoundedSearch follows chains only, under a step budget, and -2147483647 stands
 * throughout for "no result".
 */
using System;
using System.Collections.Generic;
using Aspose.Drawing;

/// <summary>
/// Has no fields; the working methods are static and keep all their state in their arguments.
/// </summary>
internal sealed class GraphSolver
{
    public GraphSolver()
    {
    }


    /// <summary>
    /// Returns a cursor from the ring reached through start.lou().d(start, end), sets unpacked to a
    /// result value and sets noBridge when no cursor's htr() was true. A null first lookup sets
    /// unpacked to the sentinel. A null from any later c0.d() returns null and leaves both ref
    /// arguments as the caller set them.
    /// </summary>
    public static Cursor FindNextStep(Vertex start, Vertex end, ref int unpacked, ref bool noBridge)
    {
        Cursor c0 = start.lou().d(start, end);
        if (c0 == null)
        {
            unpacked = -2147483647;
            return null;
        }
        Cursor bridge = c0;
        bool subboundary = false;
        bool temp = false;
        bool found = false;
        int result = -2147483647;
        // Phase one advances round the ring, scoring each cursor with htp().n(c0), and stops at
        // the first non-sentinel score. It moves on to phase two once htr() has been true or the
        // walk reaches the first cursor a second time. For example, with ring A, B, C starting at
        // A and every score the sentinel, it visits B, C, A, B, C and breaks on reaching A again.
        do
        {
            c0 = c0.d();
            if (c0 == null)
                return null;
            temp |= c0.htr();
            // The bridge test runs before subboundary is updated, so the first arrival back at the
            // starting cursor only sets the flag and the second one ends the walk.
            bool c1 = temp || (ReferenceEquals(c0, bridge) && subboundary);
            found = c1;
            if (c1)
                break;
            subboundary |= ReferenceEquals(c0, bridge);
            result = c0.htp().n(c0);
        }
        while (result == -2147483647);
        // Phase two makes one full lap from where phase one stopped back to that same cursor. For
        // each cursor it asks lpk between htq() and htz() for jlu(), falling back to n(), and the
        // last non-sentinel value met wins. The cursor returned is the one the lap began on.
        if (found)
        {
            bridge = c0;
            result = -2147483647;
            do
            {
                Vertex from = c0.htq();
                Vertex to = c0.htz();
                Match match = from.lpk(to);
                int c3 = match.jlu();
                if (c3 == -2147483647)
                    c3 = match.n();
                if (c3 != -2147483647)
                {
                    c0.htp();
                    result = c3;
                }
                c0 = c0.d();
            }
            while (!ReferenceEquals(c0, bridge));
        }
        // noBridge is true whenever no htr() was true, including when phase one ended on a plain
        // score.
        noBridge = !temp;
        unpacked = result;
        return c0;
    }


    /// <summary>
    /// Keeps only the nodes whose jxq() is non-zero, orders them with NodeComparer, chains them
    /// through d and moves gp to the first of them. Returns false with gp unchanged when no node
    /// has a non-zero jxq().
    /// </summary>
    public static bool LinkActiveNodes(ref LinkedNode gp, bool vvroute, bool linkRoutes)
    {
        LinkedNode node = gp;
        List<LinkedNode> innerCPs = new List<LinkedNode>();
        LinkedNode next;
        do
        {
            // Each kept node gets c with vvroute when its v() is true and with linkRoutes
            // otherwise, before any sorting.
            if (node.jxq() != 0)
            {
                node.c(node.v() ? vvroute : linkRoutes);
                innerCPs.Add(node);
            }
            next = node.jxo();
            node = next;
        }
        while (next != null);
        int branchNo;
        int count = innerCPs.Count;
        if (count == 0)
            return false;
        // A single node needs no ordering, so the comparer is only built for two or more nodes.
        if (count > 1)
            innerCPs.Sort(new NodeComparer(innerCPs));
        node = innerCPs.ToArray()[0];
        LinkedNode first = node;
        // The first node's d() result gets d(first) before the chain is rebuilt, and the caller's
        // gp then refers to the first sorted node.
        node.d().d(first);
        gp = first;
        // For sorted nodes P, Q, R the calls are P.d(Q) and Q.d(R) here, then R.d(null) after the
        // loop.
        for (branchNo = 1; branchNo < count; branchNo++)
        {
            LinkedNode pivot4 = innerCPs[branchNo];
            node.d(pivot4);
            node = pivot4;
        }
        node.d((LinkedNode)null);
        return true;
    }


    /// <summary>
    /// For every pair of positions from an iterator over first and one over second, computes points
    /// in a ResultTable from the two position kinds and connects the Connector objects found for
    /// them. Pairs of flagged points are handed to ctx.v. The same node may be passed twice. The
    /// method returns false only from the opening comparison; otherwise it returns true once the
    /// loops finish.
    /// </summary>
    public static bool UnifyNodes(LinkedNode first, LinkedNode second, Matcher ctx)
    {
        // With two different nodes, a true FloatComparisons.IsNotGreaterSixteenUlps on first's
        // bottom and second's top ends the method with false. Unless RectBounds.AreEqual holds for
        // their jxp() values, it returns true without pairing anything.
        if (!ReferenceEquals(first, second))
        {
            if (FloatComparisons.IsNotGreaterSixteenUlps(first.jxp().GetBottom(), second.jxp().GetTop()))
                return false;
            if (!RectBounds.AreEqual(first.jxp(), second.jxp()))
                return true;
        }
        StateIterator pivot9;
        StateIterator cross = new StateIterator();
        cross.d(first);
        ResultTable pivot8;
        int i14;
        bool reverse;
        int i13;
        Connector crossLink;
        Connector pivotLink;
        Connector[] arrLinks;
        int i39;
        PointValue stLpPoint;
        Accumulator crossSums, pivotSums;
        QuadView crossQuads, pivotQuads;
        Connector x2;
        // The outer loop steps cross through first with jve(), and a fresh pivot9 over second is
        // started for each cross position.
        do
        {
            pivot9 = new StateIterator();
            pivot9.d(second);
            // When both arguments are the same node, the inner loop runs only if pivot9.d(cross)
            // returns true for that cross position.
            if (!ReferenceEquals(first, second) || pivot9.d(cross))
            {
                do
                {
                    // Position pairs whose jux() values fail RectBounds.AreEqual are skipped. Each
                    // compared pair gets a fresh ResultTable and fresh accumulator and quad
                    // helpers.
                    if (RectBounds.AreEqual(cross.jux(), pivot9.jux()))
                    {
                        i14 = 0;
                        pivot8 = new ResultTable();
                        reverse = false;
                        crossSums = new Accumulator();
                        pivotSums = new Accumulator();
                        crossQuads = new QuadView();
                        pivotQuads = new QuadView();
                        // The two positions' OpKind values pick the ResultTable method, which
                        // gives i14, the number of points; any kind not listed leaves i14 at 0.
                        // reverse is set in exactly the cases where pivot9's operand is passed
                        // first. For example, cross at start always passes pivot9.juz() first,
                        // while end against end passes cross.juz() first and leaves reverse false.
                        switch (cross.jvb())
                        {
                            case OpKind.start:
                                reverse = true;
                                switch (pivot9.jvb())
                                {
                                    case OpKind.start:
                                    case OpKind.ret:
                                    case OpKind.end:
                                        i14 = pivot8.d(pivot9.juz(), cross.d(), cross.c(), cross.b(), cross.jvc());
                                        break;
                                    case OpKind.controlPoint1:
                                        i14 = pivot8.n(pivot9.juz(), cross.d(), cross.c(), cross.b(), cross.jvc());
                                        break;
                                    case OpKind.controlPoint4:
                                        i14 = pivot8.c(pivot9.juz(), cross.d(), cross.c(), cross.b(), cross.jvc());
                                        break;
                                }
                                break;
                            case OpKind.ret:
                                reverse = true;
                                switch (pivot9.jvb())
                                {
                                    case OpKind.start:
                                    case OpKind.ret:
                                    case OpKind.end:
                                        i14 = pivot8.v(pivot9.juz(), cross.v(), cross.t(), cross.B(), cross.jvd());
                                        break;
                                    case OpKind.controlPoint1:
                                        i14 = pivot8.B(pivot9.juz(), cross.v(), cross.t(), cross.B(), cross.jvd());
                                        break;
                                    case OpKind.controlPoint4:
                                        i14 = pivot8.t(pivot9.juz(), cross.v(), cross.t(), cross.B(), cross.jvd());
                                        break;
                                }
                                break;
                            case OpKind.end:
                                switch (pivot9.jvb())
                                {
                                    case OpKind.start:
                                        i14 = pivot8.d(cross.juz(), pivot9.d(), pivot9.c(), pivot9.b(), pivot9.jvc());
                                        break;
                                    case OpKind.ret:
                                        i14 = pivot8.v(cross.juz(), pivot9.v(), pivot9.t(), pivot9.B(), pivot9.jvd());
                                        break;
                                    case OpKind.end:
                                        i14 = pivot8.t(cross.juz(), pivot9.juz());
                                        break;
                                    case OpKind.controlPoint1:
                                        reverse = true;
                                        i14 = pivot8.B(pivot9.juz(), cross.juz());
                                        break;
                                    case OpKind.controlPoint4:
                                        reverse = true;
                                        i14 = pivot8.n(pivot9.juz(), cross.juz());
                                        break;
                                }
                                break;
                            case OpKind.controlPoint1:
                                switch (pivot9.jvb())
                                {
                                    case OpKind.start:
                                        i14 = pivot8.n(cross.juz(), pivot9.d(), pivot9.c(), pivot9.b(), pivot9.jvc());
                                        break;
                                    case OpKind.ret:
                                        i14 = pivot8.B(cross.juz(), pivot9.v(), pivot9.t(), pivot9.B(), pivot9.jvd());
                                        break;
                                    case OpKind.end:
                                        i14 = pivot8.B(cross.juz(), pivot9.juz());
                                        break;
                                    case OpKind.controlPoint1:
                                        i14 = pivot8.d(crossSums.d(cross.juz()), pivotSums.d(pivot9.juz()));
                                        break;
                                    case OpKind.controlPoint4:
                                        reverse = true;
                                        i14 = pivot8.d(pivotQuads.d(pivot9.juz()), crossSums.d(cross.juz()));
                                        break;
                                }
                                break;
                            case OpKind.controlPoint4:
                                switch (pivot9.jvb())
                                {
                                    case OpKind.start:
                                        i14 = pivot8.c(cross.juz(), pivot9.d(), pivot9.c(), pivot9.b(), pivot9.jvc());
                                        break;
                                    case OpKind.ret:
                                        i14 = pivot8.t(cross.juz(), pivot9.v(), pivot9.t(), pivot9.B(), pivot9.jvd());
                                        break;
                                    case OpKind.end:
                                        i14 = pivot8.n(cross.juz(), pivot9.juz());
                                        break;
                                    case OpKind.controlPoint1:
                                        i14 = pivot8.d(crossQuads.d(cross.juz()), pivotSums.d(pivot9.juz()));
                                        break;
                                    case OpKind.controlPoint4:
                                        i14 = pivot8.d(crossQuads.d(cross.juz()), pivotQuads.d(pivot9.juz()));
                                        break;
                                }
                                break;
                        }
                        i39 = -1;
                        arrLinks = new Connector[2];
                        // i39 holds the index of a flagged point still waiting for its partner, or
                        // -1 when there is none. arrLinks keeps that point's cross and pivot
                        // connectors.
                        for (i13 = 0; i13 < i14; i13++)
                        {
                            // A point whose gwe and gwf both equal their Math.Floor, such as (3,
                            // 7), gets its connectors from jva().d(value, point). A point such as
                            // (3.5, 7), or one with a NaN coordinate, uses jva().nwg(value)
                            // instead. reverse sends pivot8[1] to cross and pivot8[0] to pivot9,
                            // matching the argument order chosen above.
                            stLpPoint = pivot8.jks(i13).ikg();
                            bool flag = stLpPoint.gwe == Math.Floor(stLpPoint.gwe) && stLpPoint.gwf == Math.Floor(stLpPoint.gwf);
                            crossLink = flag ? cross.jva().d(pivot8[reverse ? 1 : 0][i13], stLpPoint) : cross.jva().nwg(pivot8[reverse ? 1 : 0][i13]);
                            pivotLink = flag ? pivot9.jva().d(pivot8[!reverse ? 1 : 0][i13], stLpPoint) : pivot9.jva().nwg(pivot8[!reverse ? 1 : 0][i13]);
                            if (!crossLink.oav(pivotLink))
                            {
                                // reconnect links
                                x2 = crossLink.v(pivotLink);
                                if (x2 != null)
                                {
                                    crossLink.oap().t(pivotLink.oap());
                                    crossLink.d(pivotLink, x2);
                                }
                                if (crossLink.oal() != pivotLink.oal())
                                {
                                    crossLink.oap().t();
                                    pivotLink.oap().t();
                                }
                            }
                            // Points where jkt is true are taken in pairs. The first is parked in
                            // arrLinks. The second drops the pair if either side shares its oap()
                            // with the parked one, or if oap().v() is true on arrLinks[0] or
                            // crossLink; otherwise both pairs go to ctx.v. Each outcome resets
                            // i39, so flagged points at 1, 4 and 6 pair 1 with 4 and park 6.
                            if (pivot8.jkt(i13))
                            {
                                if (i39 < 0)
                                {
                                    arrLinks[0] = crossLink;
                                    arrLinks[1] = pivotLink;
                                    i39 = i13;
                                }
                                else if (ReferenceEquals(arrLinks[0].oap(), crossLink.oap()))
                                    i39 = -1;
                                else if (ReferenceEquals(arrLinks[1].oap(), pivotLink.oap()))
                                    i39 = -1;
                                else
                                {
                                    // When reverse is set, FilterTable.d is applied to both
                                    // connector pairs before the oap().v() checks and the ctx.v
                                    // call.
                                    if (reverse)
                                    {
                                        FilterTable.d<Connector>(ref arrLinks[0], ref arrLinks[1]);
                                        FilterTable.d<Connector>(ref crossLink, ref pivotLink);
                                    }
                                    if (arrLinks[0].oap().v())
                                        i39 = -1;
                                    else if (crossLink.oap().v())
                                        i39 = -1;
                                    else
                                    {
                                        ctx.v(arrLinks[0], crossLink, arrLinks[1], pivotLink);
                                        i39 = -1;
                                    }
                                }
                            }
                        }
                    }
                }
                while (pivot9.jve());
            }
        }
        while (cross.jve());
        return true;
    }


    /// <summary>
    /// Uses the non-short-circuit |=, so jyg() runs on every node even after one returns true. head
    /// must not be null, because the do-while reads it before any test.
    /// </summary>
    public static bool HasAnyMark(LinkedNode head)
    {
        LinkedNode edge = head;
        bool result = false;
        LinkedNode next;
        do
        {
            result |= edge.jyg();
            next = edge.jxo();
            edge = next;
        }
        while (next != null);
        return result;
    }


    /// <summary>
    /// Returns false at the first node whose jyh() is false without calling it on later nodes;
    /// returns true only if every node passes.
    /// </summary>
    public static bool AllFlagsSet(LinkedNode head)
    {
        LinkedNode pivot13 = head;
        LinkedNode next;
        do
        {
            if (!pivot13.jyh())
                return false;
            next = pivot13.jxo();
            pivot13 = next;
        }
        while (next != null);
        return true;
    }


    /// <summary>
    /// Same early exit as AllFlagsSet, testing jyi() instead.
    /// </summary>
    public static bool AllReady(LinkedNode head)
    {
        LinkedNode edge = head;
        LinkedNode next;
        do
        {
            if (!edge.jyi())
                return false;
            next = edge.jxo();
            edge = next;
        }
        while (next != null);
        return true;
    }


    /// <summary>
    /// Calls jyd() on every node, head included, with no early exit.
    /// </summary>
    public static void ResetAll(LinkedNode head)
    {
        LinkedNode pivot5 = head;
        LinkedNode next;
        do
        {
            pivot5.jyd();
            next = pivot5.jxo();
            pivot5 = next;
        }
        while (next != null);
    }


    /// <summary>
    /// Final check for RunPass: returns false at the first node whose O() is false.
    /// </summary>
    private static bool AllValid(LinkedNode head)
    {
        LinkedNode pivot15 = head;
        LinkedNode next;
        do
        {
            if (!pivot15.O())
                return false;
            next = pivot15.jxo();
            pivot15 = next;
        }
        while (next != null);
        return true;
    }


    /// <summary>
    /// Runs a fixed sequence of Matcher calls over the chain at head and returns false at the first
    /// step that fails. The checkpoint from head.d() is taken before the matcher does anything, and
    /// a second Matcher built from it drives the closing rounds. The chain is then reset with
    /// ResetAll and must pass AllValid.
    /// </summary>
    public static bool RunPass(LinkedNode head, Matcher matcher)
    {
        int c13;
        Matcher copy, current;
        Checkpoint checkpoint = head.d();
        if (!matcher.c())
            return false;
        if (!AllFlagsSet(head))
            return false;
        if (!AllReady(head))
            return false;
        // led() is called only after c(), AllFlagsSet and AllReady all pass, and v() must then
        // succeed.
        matcher.led();
        if (!matcher.v())
            return false;
        // The matcher gets at most three rounds; the pass fails if it still asks for another after
        // the third.
        c13 = 3;
        // Trace: if again is true on the first two calls, c13 goes to 2 and then 1, with AllReady
        // rerun each time; a third true takes it to 0 and fails.
        while (true)
        {
            bool again = false;
            if (!matcher.d(ref again))
                return false;
            if (!again)
                break;
            if ((c13 = c13 - 1) == 0)
                return false;
            AllReady(head);
        }
        // When B() is true, one more d round runs, and c(), AllFlagsSet and AllReady are applied
        // again.
        if (matcher.B())
        {
            bool retry = false;
            if (!matcher.d(ref retry))
                return false;
            if (!matcher.c())
                return false;
            if (!AllFlagsSet(head))
                return false;
            AllReady(head);
        }
        if (!matcher.c())
            return false;
        matcher.n();
        // HasAnyMark decides whether c() and n() must also succeed after B(); without a mark only
        // B() is called. Either way B() is called once more afterwards.
        if (HasAnyMark(head))
        {
            matcher.B();
            if (!matcher.c())
                return false;
            if (!matcher.n())
                return false;
        }
        else
            matcher.B();
        matcher.B();
        // The closing loop runs until copy.ldx() is true, using copy in each round unless
        // copy.ldx() already holds at the top, in which case matcher is used. c13 counts down from
        // 3, so a third round that ends without ldx() fails. If ldx() is true before the loop, one
        // round runs on matcher.
        copy = new Matcher(checkpoint);
        c13 = 3;
        do
        {
            current = copy.ldx() ? matcher : copy;
            if (!current.t())
                return false;
            if (!current.d(copy))
                return false;
            if ((c13 = c13 - 1) <= 0 && !copy.ldx())
                return false;
        }
        while (!copy.ldx());
        // ResetAll runs before the AllValid check, so every node has had jyd() called by the time
        // O() is tested.
        ResetAll(head);
        if (!AllValid(head))
            return false;
        return true;
    }


    /// <summary>
    /// Pops vertices from the end of pending until one yields a next Stepper. That Stepper is
    /// written to pivot8, the segment ends go to pivot6 and pivot7, and the vertex is pushed back
    /// so it is examined again on the next call. pivot8 is null with a true result when pending
    /// runs out, when FindNextStep finds no cursor, or when a v or t value is the sentinel. False
    /// comes only from a failed per-cursor d call.
    /// </summary>
    public static bool StepWorklist(List<Vertex> pending, ref Vertex pivot6, ref Vertex pivot7, ref Stepper pivot8)
    {
        while (pending.Count != 0)
        {
            Cursor segmentSpline;
            Stepper pivot16;
            bool getFirstPoint;
            Stepper pivot15;
            Vertex fromPoint = pending[pending.Count - 1];
            pending.RemoveAt(pending.Count - 1);
            // The segment start comes from fromPoint.d().oas().oap(), and its lou() supplies the
            // stepper whose d may give a cursor directly. When it does, that cursor's htq(), htz()
            // and htp() become the outputs.
            pivot6 = fromPoint.d().oas().oap();
            pivot16 = pivot6.lou();
            Cursor controlPoint4B;
            Vertex controlPoint1;
            Vertex controlPoint4;
            int val0;
            int val1;
            bool initAdjSegm = true;
            pivot7 = null;
            if ((controlPoint4B = pivot16.d(pivot6, ref pivot6, ref pivot7, ref initAdjSegm)) != null)
            {
                pivot6 = controlPoint4B.htq();
                pivot7 = controlPoint4B.htz();
                pending.Add(fromPoint);
                pivot8 = controlPoint4B.htp();
                return true;
            }
            // A true initAdjSegm without a cursor drops the vertex and moves on to the next one; a
            // sentinel val2 from FindNextStep does the same.
            if (!initAdjSegm)
            {
                int val2 = 0;
                getFirstPoint = false;
                segmentSpline = FindNextStep(pivot6, pivot7, ref val2, ref getFirstPoint);
                if (segmentSpline == null)
                {
                    pivot8 = null;
                    return true;
                }
                if (val2 != -2147483647)
                {
                    val0 = 0;
                    val1 = 0;
                    // getFirstPoint is FindNextStep's noBridge output. Only then are val0 and val1
                    // taken from v and t; either one being the sentinel stops with pivot8 null.
                    // FilterTable.d is applied to the pair when nvn() is true.
                    if (getFirstPoint)
                    {
                        pivot16 = segmentSpline.htp();
                        val0 = pivot16.v(segmentSpline);
                        if (val0 == -2147483647)
                        {
                            pivot8 = null;
                            return true;
                        }
                        val1 = pivot16.t(segmentSpline);
                        if (val1 == -2147483647)
                        {
                            pivot8 = null;
                            return true;
                        }
                        if (pivot16.nvn())
                            FilterTable.d<int>(ref val0, ref val1);
                    }
                    // The lap starts after segmentSpline and stops on returning to it, so the
                    // starting cursor is skipped: ring A, B, C from A visits B, then C. The first
                    // cursor whose nwd is false, and which has getFirstPoint or a non-sentinel
                    // jlu, becomes the result. The lap still finishes, running the d calls on the
                    // remaining cursors.
                    pivot15 = null;
                    Cursor pivot13 = segmentSpline;
                    while (!ReferenceEquals(segmentSpline = segmentSpline.d(), pivot13))
                    {
                        pivot16 = segmentSpline.htp();
                        controlPoint1 = segmentSpline.htq();
                        controlPoint4 = segmentSpline.htz();
                        int pivot11 = 0;
                        int pivot10 = 0;
                        int int2 = 0;
                        int pivot1 = 0;
                        if (getFirstPoint)
                            pivot16.d(controlPoint1, controlPoint4, ref val0, ref val1, ref pivot11, ref pivot10, ref int2, ref pivot1);
                        if (!pivot16.nwd(segmentSpline))
                        {
                            if (pivot15 == null)
                            {
                                if (getFirstPoint || controlPoint1.lpk(controlPoint4).jlu() != -2147483647)
                                {
                                    pivot15 = pivot16;
                                    pivot6 = controlPoint1;
                                    pivot7 = controlPoint4;
                                }
                            }
                            if (getFirstPoint)
                            {
                                Vertex pivot5 = null;
                                if (!pivot16.d(pivot11, pivot10, int2, pivot1, segmentSpline, ref pivot5))
                                    return false;
                            }
                        }
                    }
                    if (pivot15 != null)
                    {
                        pending.Add(fromPoint);
                        pivot8 = pivot15;
                        return true;
                    }
                }
            }
        }
        pivot8 = null;
        return true;
    }


    /// <summary>
    /// Same worklist walk as StepWorklist, but it returns the Stepper itself, with null meaning no
    /// next branch. It takes the start vertex from fromPoint.d().oaq().oap() and the stepper from
    /// fromPoint.lou(). It computes only val0, without a sentinel check, and has no false exit,
    /// since the per-cursor d call never ends the walk.
    /// </summary>
    public static Stepper NextBranch(List<Vertex> pending, ref Vertex pivot6, ref Vertex pivot7)
    {
        while (pending.Count != 0)
        {
            Cursor segmentSpline;
            Stepper pivot16;
            Vertex fromPoint = pending[pending.Count - 1];
            pending.RemoveAt(pending.Count - 1);
            pivot16 = fromPoint.lou();
            pivot6 = fromPoint.d().oaq().oap();
            bool getFirstPoint;
            Stepper pivot15;
            Cursor controlPoint4B;
            Vertex controlPoint1;
            Vertex controlPoint4;
            int val0;
            bool initAdjSegm = true;
            pivot7 = null;
            if ((controlPoint4B = pivot16.d(pivot6, ref pivot6, ref pivot7, ref initAdjSegm)) != null)
            {
                pivot6 = controlPoint4B.htq();
                pivot7 = controlPoint4B.htz();
                pending.Add(fromPoint);
                return controlPoint4B.htp();
            }
            if (!initAdjSegm)
            {
                int val2 = 0;
                getFirstPoint = false;
                segmentSpline = FindNextStep(pivot6, pivot7, ref val2, ref getFirstPoint);
                // A null cursor from FindNextStep ends with null even if vertices remain in
                // pending.
                if (segmentSpline == null)
                    return null;
                if (val2 != -2147483647)
                {
                    val0 = 0;
                    if (getFirstPoint)
                    {
                        pivot16 = segmentSpline.htp();
                        val0 = pivot16.v(segmentSpline);
                    }
                    pivot15 = null;
                    Cursor pivot13 = segmentSpline;
                    while (!ReferenceEquals(segmentSpline = segmentSpline.d(), pivot13))
                    {
                        pivot16 = segmentSpline.htp();
                        controlPoint1 = segmentSpline.htq();
                        controlPoint4 = segmentSpline.htz();
                        int pivot11 = 0;
                        if (getFirstPoint)
                            pivot16.d(controlPoint1, controlPoint4, ref pivot11, ref val0);
                        if (!pivot16.nwd(segmentSpline))
                        {
                            if (pivot15 == null)
                            {
                                if (getFirstPoint || controlPoint1.lpk(controlPoint4).jlu() != -2147483647)
                                {
                                    pivot15 = pivot16;
                                    pivot6 = controlPoint1;
                                    pivot7 = controlPoint4;
                                }
                            }
                            if (getFirstPoint)
                            {
                                Vertex pivot5 = null;
                                pivot16.d(pivot11, val0, segmentSpline, ref pivot5);
                            }
                        }
                    }
                    if (pivot15 != null)
                    {
                        pending.Add(fromPoint);
                        return pivot15;
                    }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Returns the jxv() of the first node, in jxo() order, whose jxr() is false and whose jxv() is
    /// non-null. Nodes with a null jxv() are passed over, and null means no node qualified.
    /// </summary>
    public static Match FindFirstCandidate(LinkedNode head)
    {
        LinkedNode edge = head;
        Match match;
        LinkedNode next;
        do
        {
            if (!edge.jxr())
            {
                match = edge.jxv();
                if (match != null)
                    return match;
            }
            next = edge.jxo();
            edge = next;
        }
        while (next != null);
        return null;
    }


    /// <summary>
    /// Repeatedly takes the match that ValueHelpers.FindFirstMatch gives for head and follows it.
    /// When stepper.d(start, to, primary, secondary, mode) is true it follows a stepper chain;
    /// otherwise it pushes a possible branch vertex onto pending. StepWorklist then chooses where
    /// to resume until it yields no stepper. The outer loop ends only when FindFirstMatch returns
    /// null. Any failed recording call with limits, or a failed branch call, returns false at once.
    /// </summary>
    public static bool RunSearch(LinkedNode head, GradientKind.SearchMode mode, int primary, int secondary, SearchLimits limits)
    {
        Stepper stepper;
        Vertex startPoint, toPoint;
        Match match;
        Vertex branchPoint;
        // altStart and target are declared outside the match loop, so values set while following
        // one chain carry into the next chain and the next match.
        bool altStart = false;
        bool rawTarget = false;
        List<Vertex> pending;
        Stepper nextStepper;
        Match closing;
        bool target = false;
        while (true)
        {
            match = ValueHelpers.FindFirstMatch(head);
            if (match == null)
                break;
            stepper = match.lou();
            startPoint = match.d();
            toPoint = match;
            pending = new List<Vertex>();
            do
            {
                if (stepper.d(startPoint, toPoint, primary, secondary, mode))
                {
                    // The chain ends when limits.lez() becomes true, or, with altStart set, when
                    // the match between the current ends satisfies jlt().
                    do
                    {
                        if (!altStart && stepper.b())
                            break;
                        // The stepper's d works on copies, so startPoint and toPoint still
                        // describe the current segment when it is passed to d with limits before
                        // nextStepper takes over.
                        Vertex fromPoint = startPoint;
                        Vertex nextPoint = toPoint;
                        // rawTarget keeps target as it was before this call, because the call can
                        // change target through its ref parameter.
                        rawTarget = target;
                        nextStepper = stepper.d(ref pending, ref fromPoint, ref nextPoint, ref altStart, ref target, mode, primary, secondary);
                        if (nextStepper == null)
                        {
                            // With no next stepper, the current segment must be recorded with
                            // limits before stopping when altStart is false, limits.lev() holds,
                            // the stepper's nvm() is not Closed and limits.lez() is false.
                            // Otherwise it is recorded only if target was set before the call. A
                            // failed recording returns false.
                            if (!altStart && limits.lev() && stepper.nvm() != NodeFlags.Closed && !limits.lez())
                            {
                                if (stepper.d(startPoint, toPoint, limits))
                                    break;
                                return false;
                            }
                            if (!rawTarget || stepper.d(startPoint, toPoint, limits))
                                break;
                            return false;
                        }
                        if (!stepper.d(startPoint, toPoint, limits))
                            return false;
                        stepper = nextStepper;
                        startPoint = fromPoint;
                        toPoint = nextPoint;
                    }
                    while (!limits.lez() && (!altStart || !startPoint.lpk(toPoint).jlt()));
                    // If nwc holds and the limit is not reached, a closing match whose jlt() is
                    // false gets the last segment recorded and is passed to c. limits.v() then
                    // runs once per chain.
                    if (stepper.nwc(startPoint, toPoint) && !limits.lez())
                    {
                        closing = startPoint.lpk(toPoint);
                        if (!closing.jlt())
                        {
                            if (!stepper.d(startPoint, toPoint, limits))
                                return false;
                            stepper.c(closing);
                        }
                    }
                    limits.v();
                }
                else
                {
                    // When the mode test fails, d may return a branch vertex; one whose lov() is
                    // false gets d(true) and is pushed for StepWorklist.
                    branchPoint = null;
                    if (!stepper.d(startPoint, toPoint, ref branchPoint))
                        return false;
                    if (branchPoint != null && !branchPoint.lov())
                    {
                        branchPoint.d(true);
                        pending.Add(branchPoint);
                    }
                }
                // StepWorklist pops pending and overwrites startPoint, toPoint and stepper. A null
                // stepper ends the work on this match, and a false result ends the whole search
                // with false.
                if (!StepWorklist(pending, ref startPoint, ref toPoint, ref stepper))
                    return false;
            }
            while (stepper != null);
        }
        return true;
    }


    /// <summary>
    /// Follows the RunSearch pattern without mode, primary or secondary. A chain starts when
    /// stepper.nwc(start, to) holds, a missing next stepper simply ends the chain with no extra
    /// recording, and NextBranch picks where to resume. altStart carries across chains and matches
    /// as in RunSearch.
    /// </summary>
    public static bool RunSimpleSearch(LinkedNode head, SearchLimits limits)
    {
        Stepper stepper;
        Vertex startPoint, toPoint;
        Match match;
        Vertex branchPoint;
        List<Vertex> pending;
        bool altStart = false;
        while (true)
        {
            match = ValueHelpers.FindFirstMatch(head);
            if (match == null)
                break;
            stepper = match.lou();
            startPoint = match.d();
            toPoint = match;
            pending = new List<Vertex>();
            do
            {
                if (stepper.nwc(startPoint, toPoint))
                {
                    Stepper nextStepper;
                    Match closing;
                    do
                    {
                        if (!altStart && stepper.b())
                            break;
                        Vertex fromPoint = startPoint;
                        Vertex nextPoint = toPoint;
                        // pending is passed without ref, so the stepper works on this same list
                        // object but cannot replace the caller's reference.
                        nextStepper = stepper.d(pending, ref fromPoint, ref nextPoint, ref altStart);
                        if (nextStepper == null)
                            break;
                        if (!stepper.d(startPoint, toPoint, limits))
                            return false;
                        stepper = nextStepper;
                        startPoint = fromPoint;
                        toPoint = nextPoint;
                    }
                    while (!limits.lez() && (!altStart || !startPoint.lpk(toPoint).jlt()));
                    if (stepper.nwc(startPoint, toPoint) && !limits.lez())
                    {
                        closing = startPoint.lpk(toPoint);
                        if (!closing.jlt())
                        {
                            if (!stepper.d(startPoint, toPoint, limits))
                                return false;
                            stepper.c(closing);
                        }
                    }
                    limits.v();
                }
                else
                {
                    branchPoint = null;
                    if (!stepper.d(startPoint, toPoint, ref branchPoint))
                        return false;
                    if (branchPoint != null && !branchPoint.lov())
                    {
                        branchPoint.d(true);
                        pending.Add(branchPoint);
                    }
                }
                // NextBranch has no failure result, so this method returns false only from the d
                // calls with limits or the branch call.
                stepper = NextBranch(pending, ref startPoint, ref toPoint);
            }
            while (stepper != null);
        }
        return true;
    }


    /// <summary>
    /// Follows stepper chains from each FindFirstCandidate match, with no branching and no pending
    /// list. Returns false if a chain ends before limits.lez() is reached and its ends do not
    /// satisfy jlt(), or after more than a million steps in total.
    /// </summary>
    public static bool RunBoundedSearch(LinkedNode head, SearchLimits limits)
    {
        Vertex startPoint, toPoint;
        Match match;
        Stepper stepper;
        bool altStart = false;
        // The budget is shared by every match in the call: the 1,000,001st step drives it to -1
        // and returns false.
        int budget = 1000000;
        while (true)
        {
            match = FindFirstCandidate(head);
            if (match == null)
                break;
            stepper = match.lou();
            startPoint = match.d();
            toPoint = match;
            do
            {
                if ((budget = budget - 1) < 0)
                    return false;
                if (!altStart && stepper.b())
                    break;
                Stepper nextStepper;
                Vertex fromPoint = startPoint;
                Vertex nextPoint = toPoint;
                nextStepper = stepper.d(ref fromPoint, ref nextPoint, ref altStart);
                if (nextStepper == null)
                    break;
                if (!stepper.d(startPoint, toPoint, limits))
                    return false;
                stepper = nextStepper;
                startPoint = fromPoint;
                toPoint = nextPoint;
            }
            while (!limits.lez() && (!altStart || !startPoint.lpk(toPoint).jlt()));
            // A chain that stopped because of b() or a null next stepper must still end on a jlt()
            // match unless the limit has been reached; otherwise the search fails.
            if (!limits.lez() && !startPoint.lpk(toPoint).jlt())
                return false;
            limits.v();
        }
        return true;
    }
}
