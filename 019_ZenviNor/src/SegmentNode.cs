/*
 * Holds two linked ranges of RingNode bounds and an optional parent segment: range A runs from
 * startA to endA, and range B from startB to endB. Each bound is stored through a setter that
 * calls MarkLocked, so AssignRanges, SetStarts, SetEnds, UpdateBounds, TightenBounds and
 * InitializeBindings all lock the nodes they store. Range B may run backwards in key order, which
 * IsReversed reports and the bound checks allow for.
 */
using System;

internal sealed class SegmentNode
{
    private SegmentNode parent;
    private RingNode startA;
    private RingNode endA;
    private RingNode startB;
    private RingNode endB;
    public SegmentNode GetParentNode()
    {
        return parent;
    }

    public void SetParentNode(SegmentNode a)
    {
        parent = a;
    }

    /// <summary>
    /// True when B's start key exceeds its end key. ValidateSpan and UpdateBounds use this to
    /// choose which way B's keys must move.
    /// </summary>
    public bool IsReversed()
    {
        return startB.GetKey() > endB.GetKey();
    }

    /// <summary>
    /// Clears the parent and all four bounds without going through the setters, so this call marks
    /// nothing as locked.
    /// </summary>
    public void ResetRanges()
    {
        parent = null;
        startA = null;
        endA = null;
        startB = null;
        endB = null;
    }

    public RingNode GetStartA()
    {
        return startA;
    }

    public void SetStartA(RingNode a)
    {
        startA = a;
        a.MarkLocked();
    }

    public RingNode GetEndA()
    {
        return endA;
    }

    public void SetEndA(RingNode a)
    {
        endA = a;
        a.MarkLocked();
    }

    public RingNode GetStartB()
    {
        return startB;
    }

    public void SetStartB(RingNode a)
    {
        startB = a;
        a.MarkLocked();
    }

    public RingNode GetEndB()
    {
        return endB;
    }

    public void SetEndB(RingNode a)
    {
        endB = a;
        a.MarkLocked();
    }

    public RingNode CloneStartA()
    {
        return new RingNode(startA);
    }

    public RingNode CloneEndA()
    {
        return new RingNode(endA);
    }

    public RingNode CloneStartB()
    {
        return new RingNode(startB);
    }

    public RingNode CloneEndB()
    {
        return new RingNode(endB);
    }

    public void SetStarts(RingNode a, RingNode b)
    {
        SetStartA(a);
        SetStartB(b);
    }

    public void SetEnds(RingNode a, RingNode b)
    {
        SetEndA(a);
        SetEndB(b);
    }

    /// <summary>
    /// True when a is a start or end bound and the opposite bound of the same range contains it,
    /// checked for A first and then for B.
    /// </summary>
    public bool ContainsEndpoint(RingNode a)
    {
        if (startA == a && endA.Contains(a))
        {
            return true;
        }

        if (endA == a && startA.Contains(a) || startB == a && endB.Contains(a))
        {
            return true;
        }

        return endB == a && startB.Contains(a);
    }

    /// <summary>
    /// Once a and b are ordered by key, a pair on startA's anchor must fall inside A's key range;
    /// any other pair must fall inside B's range after its ends are ordered. For example, a
    /// reversed B with keys 0.8 to 0.2 accepts keys 0.3 and 0.6.
    /// </summary>
    public bool IsWithinRanges(RingNode a, RingNode b)
    {
        if (a.GetKey() > b.GetKey())
        {
            MathUtil2.Swap(ref a, ref b);
        }

        if (a.GetAnchor() == startA.GetAnchor())
        {
            return startA.GetKey() <= a.GetKey() && b.GetKey() <= endA.GetKey();
        }

        double vertex = startB.GetKey();
        double vertex2 = endB.GetKey();
        if (vertex > vertex2)
        {
            MathUtil2.Swap(ref vertex, ref vertex2);
        }

        return vertex <= a.GetKey() && b.GetKey() <= vertex2;
    }

    /// <summary>
    /// Reads one bound through getter and, only when the result differs, stores it through setter.
    /// The new value is the half edges of the level above: the owner's parent when the node's list
    /// has an owner, otherwise the owner of the list node's parent.
    /// </summary>
    public void PropagateAlongChain(ValueGetter getter, ValueSetter setter)
    {
        RingNode current = getter();
        SurfaceNode surface = current.GetList();
        ConstraintNode owner = surface.GetOwner();
        RingNode target = ((owner != null) ? owner.GetParent().GetHalfEdges() : surface.AsNode().GetParent()
            .GetOwner()
            .GetHalfEdges());
        if (current != target)
        {
            setter(target);
        }
    }

    public void InitializeBindings()
    {
        PropagateAlongChain(GetStartA, SetStartA);
        PropagateAlongChain(GetEndA, SetEndA);
        PropagateAlongChain(GetStartB, SetStartB);
        PropagateAlongChain(GetEndB, SetEndB);
    }

    /// <summary>
    /// Moves the start outward through successive owners and the end through successive parents,
    /// one level at a time. A step is taken only while the next level has an edge on B's anchor and
    /// A's anchor still hits B's at the mean weight of the two levels, so weights 2 and 4 are
    /// tested at 3. Returns true if any bound moved.
    /// </summary>
    public bool TightenBounds()
    {
        RingNode edge = null;
        bool result = false;
        CurveSegment anchorA = startA.GetAnchor();
        CurveSegment anchorB = startB.GetAnchor();
        ConstraintNode owner;
        while (true)
        {
            ConstraintNode node = startA.GetList().AsNode();
            owner = node.GetOwner();
            if (owner == null)
            {
                break;
            }

            edge = owner.FindEdge(anchorB);
            if (edge == null)
            {
                break;
            }

            double num = (owner.GetWeight() + node.GetWeight()) / 2.0;
            if (!anchorA.HitsSegment(num, anchorB))
            {
                break;
            }

            SetStarts(owner.GetHalfEdges(), edge);
            result = true;
        }

        while (true)
        {
            SurfaceNode list = endA.GetList();
            SurfaceNode next = ((!list.HasUnitWeight()) ? list.AsNode().GetParent() : null);
            if (next == null || next.IsEdgeListEmpty())
            {
                break;
            }

            edge = next.FindEdge(anchorB);
            if (edge == null)
            {
                break;
            }

            double num2 = (list.GetWeight() + next.GetWeight()) / 2.0;
            if (!anchorA.HitsSegment(num2, anchorB))
            {
                break;
            }

            SetEnds(next.GetHalfEdges(), edge);
            result = true;
        }

        return result;
    }

    public bool UpdateBounds(RingNode a, RingNode b, RingNode c, RingNode d)
    {
        bool result = false;
        // Starts are replaced by a and c when B's start compares wrongly with c: a larger c wins
        // when startA's key exceeds a's or B is reversed, otherwise a smaller c wins. The ends
        // follow the same rule with b and d.
        if ((startA.GetKey() > a.GetKey() || IsReversed()) ? (startB.GetKey() < c.GetKey()) : (startB.GetKey() > c.GetKey()))
        {
            SetStarts(a, c);
            result = true;
        }

        if ((endA.GetKey() > b.GetKey() || IsReversed()) ? (endB.GetKey() < d.GetKey()) : (endB.GetKey() > d.GetKey()))
        {
            SetEnds(b, d);
            result = true;
        }

        return result;
    }

    public void AssignRanges(SegmentNode parent, RingNode a, RingNode b, RingNode c, RingNode d)
    {
        this.parent = parent;
        SetStarts(a, c);
        SetEnds(b, d);
    }

    /// <summary>
    /// Climbs from the parent of startA's list toward endA's list, reading the edge on B's anchor
    /// at each level. Keys must not decrease, or must strictly decrease when B is reversed. Returns
    /// false only when a level lacks that edge; otherwise it returns true, with lineInPoly set
    /// false if the order breaks or a level without a root node is reached first.
    /// </summary>
    public bool ValidateSpan(ref bool lineInPoly)
    {
        SurfaceNode first = startA.GetList();
        SurfaceNode last = endA.GetList();
        SurfaceNode current = first.AsNode().GetParent();
        if (current == last)
        {
            lineInPoly = true;
            return true;
        }

        bool flag = IsReversed();
        CurveSegment anchor = startB.GetAnchor();
        double num = startB.GetKey();
        while (true)
        {
            RingNode edge = current.FindEdge(anchor);
            if (edge == null)
            {
                return false;
            }

            if (num > edge.GetKey() != flag)
            {
                lineInPoly = false;
                return true;
            }

            num = edge.GetKey();
            if (current == last)
            {
                break;
            }

            if (current.GetRootNode() == null)
            {
                lineInPoly = false;
                return true;
            }

            current = current.AsNode().GetParent();
        }

        lineInPoly = true;
        return true;
    }

    public delegate void ValueSetter(RingNode value);

    public delegate RingNode ValueGetter();
}
