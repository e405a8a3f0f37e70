/*
 * Places a constraint node of a surface mesh on an integer grid by sweeping across the crossing
 * curves. Nodes are chained into a circular ring through ringNext; Link merges rings and
 * IsAncestorOf walks them. Resolve calls TryPlace repeatedly. TryPlace samples the curve, lets
 * each element lay out crossing steppers, and sorts those steppers along one axis. It then adds
 * each node's step to running sums to fix that node's positions. Positions are write-once, and
 * Initialize3 resets the ring and the positions before use.
 */
using System.Collections.Generic;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal sealed class ConstraintNode : SurfaceNode
{
    /// <summary>
    /// Marks a coordinate that has not been assigned yet; while a coordinate holds this value, the
    /// setters accept any new value.
    /// </summary>
    private const int UnsetPosition = -2147483647;

    /// <summary>
    /// Next node in a circular ring of linked nodes; a node that points at itself is alone in its
    /// ring.
    /// </summary>
    private ConstraintNode ringNext;
    private Region2 boundObject;
    private SurfaceNode parent;
    private int xPosition;
    private int yPosition;
    /// <summary>
    /// Step that TryPlace adds to the running sums. The defaults are xStep 1 and yStep 0, and
    /// TryPlace skips a node whose two steps are both zero.
    /// </summary>
    private int xStep;
    private int yStep;
    /// <summary>
    /// Gives ComputeFraction a rising attempt index, one per TryPlace call.
    /// </summary>
    private int attemptCount;
    private bool visited;
    private bool flagged;

    public ConstraintNode(CurveSegment segment, ConstraintNode owner, double position, Vector22 direction)
    {
        Initialize3(segment, owner, position, direction);
    }

    public SurfaceNode GetParent()
    {
        return parent;
    }

    public void SetParent(SurfaceNode parent)
    {
        this.parent = parent;
    }

    public bool IsVisited()
    {
        return visited;
    }

    public void SetVisited(bool visited)
    {
        this.visited = visited;
    }

    public int GetXPosition()
    {
        return xPosition;
    }

    public void SetXPosition(int xPosition)
    {
        // Write-once rule: a different value after the first assignment marks the mesh
        // inconsistent and keeps the old value. Repeating the same value is accepted.
        if (this.xPosition != UnsetPosition && this.xPosition != xPosition)
        {
            GetMesh().MarkInconsistent();
            return;
        }

        this.xPosition = xPosition;
    }

    public int GetXStep()
    {
        return xStep;
    }

    public void SetXStep(int xStep)
    {
        this.xStep = xStep;
    }

    public int GetYPosition()
    {
        return yPosition;
    }

    public void SetYPosition(int yPosition)
    {
        // Follows the same write-once rule as the x coordinate.
        if (this.yPosition != UnsetPosition && this.yPosition != yPosition)
        {
            GetMesh().MarkInconsistent();
            return;
        }

        this.yPosition = yPosition;
    }

    public int GetYStep()
    {
        return yStep;
    }

    public void SetYStep(int yStep)
    {
        this.yStep = yStep;
    }

    public Region2 GetBoundObject()
    {
        return boundObject;
    }

    public void SetBoundObject(Region2 boundObject)
    {
        this.boundObject = boundObject;
    }

    public void Initialize3(CurveSegment segment, ConstraintNode owner, double position, Vector22 direction)
    {
        Initialize(segment, owner, position, direction);

        // Resets this node's own pointer so that the node forms a ring of one.
        this.ringNext = this;
        this.boundObject = null;

        this.xPosition = this.yPosition = UnsetPosition;
        this.xStep = 1;
        this.yStep = 0;
        this.attemptCount = 0;
        this.IsMarked = this.visited = false;
        this.Face.IncrementStamp();
        this.flagged = false;
    }

    public void InsertIntoRing(RingNode ring)
    {
        // Connects this node's owner and parent directly, which takes this node out of that chain
        // before its half-edges move to the ring's list.
        Owner.SetParent(parent);
        parent.SetOwner(Owner);
        GetFace().UnmarkEdge(this);

        Worklist worklist = GetMesh().GetWorklist();
        if (worklist != null)
        {
            // The edges are queued before they are marked deleted below.
            worklist.Push(HalfEdges, ring);
        }

        HalfEdges.MarkDeleted();

        RingNode start = HalfEdges;
        RingNode current = start;
        SurfaceNode list = ring.GetList();
        RingNode next;
        // Walks the circular half-edge ring once, starting and ending at HalfEdges. Every edge
        // still listed under this node moves to the ring's list.
        do
        {
            if (current.GetList() == this)
            {
                current.SetList(list);
            }

            next = current.GetNext();
            current = next;
        }
        while (next != start);
    }

    public bool IsFlagged()
    {
        return flagged;
    }

    public void MarkFlagged()
    {
        flagged = true;
    }

    public bool TryMarkOwner()
    {
        // Returns false for a node that is already alone in its ring.
        if (ringNext == this)
        {
            return false;
        }

        // Only this node's pointer is reset; the other ring members keep their links.
        ringNext = this;
        return true;
    }

    public int Resolve()
    {
        ElementNode3 first = GetMesh().GetFirstElement();
        int attempts = 0;
        // Makes at most 10 TryPlace calls. xPosition is returned even after the last failure, so
        // it may still be UnsetPosition. A failed attempt can leave positions already written on
        // other nodes, and later attempts never overwrite them.
        while (!TryPlace(first))
        {
            attempts++;
            if (attempts >= 10)
            {
                break;
            }
        }

        return xPosition;
    }

    public bool TryPlace(ElementNode3 first)
    {
        int flagOffset = 0;
        // Post-increment yields 0 on the first call, then 1, and so on, counting calls made
        // outside Resolve as well.
        int attempt = attemptCount++;
        double fraction = GeometryHelpers.ComputeFraction(attempt, ref flagOffset);

        CurveStepper stepper = new CurveStepper();
        ArcFlags flags = stepper.IsHorizontalAt(this, fraction);
        // A zero tangent gives no direction to sweep along, so this attempt fails.
        if (stepper.Tangent.GetX() == 0d && stepper.Tangent.GetY() == 0d)
        {
            return false;
        }

        CurveStepper head = stepper;
        flags = flags + flagOffset;

        if (stepper.Curve != null)
        {
            if ((int)stepper.Curve.GetFace().GetMode() > 1 && GeometryHelpers.PickDoubleOrDefault(stepper.Tangent, flags) == 0d)
            {
                return false;
            }
        }

        // Each element with a nonzero count may extend the stepper chain that starts at head. The
        // walk stops after the element whose next is null.
        ElementNode3 element = first;
        ElementNode3 nextElement;
        do
        {
            if (element.GetCount() != 0)
            {
                element.Layout(stepper, flags, ref head);
            }

            nextElement = element.GetNext();
            element = nextElement;
        }
        while (nextElement != null);

        List<CurveStepper> steppers = new List<CurveStepper>();
        for (CurveStepper current = head; current != null; current = current.Next)
        {
            steppers.Add(current);
        }

        int count = steppers.Count;
        // The low bit of flags picks the sort axis (1 sorts by y, 0 by x), and IsFlagClear picks
        // ascending order over descending.
        if (GeometryHelpers.GetLowBit(flags) == 1)
        {
            if (GeometryHelpers.IsFlagClear(flags))
            {
                steppers.Sort(GeometryHelpers.CompareYAscending);
            }
            else
            {
                steppers.Sort(GeometryHelpers.CompareYDescending);
            }
        }
        else if (GeometryHelpers.IsFlagClear(flags))
        {
            steppers.Sort(GeometryHelpers.CompareXAscending);
        }
        else
        {
            steppers.Sort(GeometryHelpers.CompareXDescending);
        }

        Vector22 previousFrame = new Vector22(0f, 0f);
        bool isFirst = true;
        int xSum = 0;
        int ySum = 0;

        for (int k = 0; k < count; k++)
        {
            CurveStepper current = steppers[k];
            // Any stepper that is uninitialized or has no curve fails the whole attempt.
            if (!current.IsInitialized)
            {
                return false;
            }

            bool opposite = GeometryHelpers.IsOpposite(current.Tangent, flags);
            ConstraintNode node = current.Curve;
            if (node == null)
            {
                return false;
            }

            CurveSegment face = node.GetFace();
            // Zero-step nodes change neither the sums nor previousFrame.
            if (node.xStep == 0 && node.yStep == 0)
            {
                continue;
            }

            // Crossings whose frames fall within tolerance leave the order ambiguous, so the
            // attempt fails. The check covers the last processed stepper and also the next one in
            // sorted order.
            if (!isFirst && DoublePoint2.IsWithinTolerance(previousFrame, current.Frame))
            {
                return false;
            }

            if (k < count - 1 && DoublePoint2.IsWithinTolerance(steppers[k + 1].Frame, current.Frame))
            {
                return false;
            }

            bool flipped = face.IsDomainFlipped();
            // On a flipped domain the sums are swapped before and after the step, so this node's
            // xStep goes into the y sum and its yStep into the x sum.
            if (flipped)
            {
                MathUtil2.Swap(ref xSum, ref ySum);
            }

            int previousX = xSum;
            int previousY = ySum;
            xSum += opposite ? -node.xStep : node.xStep;
            ySum += opposite ? -node.yStep : node.yStep;

            bool placed = false;
            // Chooses between the sum before the step and the sum after it. Example: with the sum
            // at 0, xStep 1 and the direction not opposite, newX is 1 if IsOrderedBefore(0, 1)
            // holds, and 0 otherwise.
            int newX = CurveSegment.IsOrderedBefore(previousX, xSum) ? xSum : previousX;
            // Only unset coordinates are written. The placed flag follows x alone, so propagation
            // runs only when x was newly set.
            if (node.xPosition == UnsetPosition)
            {
                node.SetXPosition(newX);
                placed = true;
            }

            int newY = CurveSegment.IsOrderedBefore(previousY, ySum) ? ySum : previousY;
            if (node.yPosition == UnsetPosition)
            {
                node.SetYPosition(newY);
            }

            if (placed)
            {
                if (GetMesh().GetLayoutMode() == LayoutMode.DomainOrder)
                {
                    face.GetDomain().SetOrder(opposite ? 1 : 0);
                }
                else
                {
                    SurfaceNode edge = null;
                    // Propagates in both directions between the node and its parent, and the
                    // second call receives the edge that the first call found.
                    face.TryPropagate(node, node.GetParent(), newX, newY, ref edge);
                    face.TryPropagate(node.GetParent(), node, newX, newY, ref edge);
                }
            }

            if (flipped)
            {
                MathUtil2.Swap(ref xSum, ref ySum);
            }

            previousFrame = current.Frame;
            isFirst = false;
            // Runs for each stepper that passed the checks, even if a later stepper makes the
            // attempt fail.
            GetMesh().NotifyPlaced();
        }

        return true;
    }

    public bool IsAncestorOf(CurveSegment segment)
    {
        // Checks the face of each ring member starting after this node; the final test covers this
        // node itself.
        ConstraintNode current = ringNext;
        do
        {
            if (current.Face == segment)
            {
                return true;
            }

            current = current.ringNext;
        }
        while (current != this);

        return current.Face == segment;
    }

    public bool IsAncestorOf(ConstraintNode node)
    {
        ConstraintNode current = this;
        // Skips this node, so a node is never its own ancestor and a lone node has no ancestors.
        while ((current = current.ringNext) != this)
        {
            if (current == node)
            {
                return true;
            }
        }

        return false;
    }

    public bool Link(CurveSegment segment, bool preferOwner, bool isLocal)
    {
        // A segment whose face is already on some node in this ring counts as linked.
        if (IsAncestorOf(segment))
        {
            return true;
        }

        RingNode edge = HalfEdges;
        // Scans the half-edges after HalfEdges for the first one anchored on the segment. If no
        // edge is anchored there, the method returns true without linking.
        while ((edge = edge.GetNext()) != HalfEdges)
        {
            if (edge.GetAnchor() != segment)
            {
                continue;
            }

            SurfaceNode list = edge.GetList();
            ConstraintNode target;
            // A non-local link uses the higher of this list's half-edges and the parent's edge on
            // the segment. A local link uses the list's owner when preferOwner is set and the
            // list's own node otherwise. A missing target returns false.
            if (!isLocal)
            {
                RingNode found = parent.FindEdge(segment);
                if (found == null)
                {
                    return false;
                }

                SurfaceNode other = found.GetList();
                RingNode higher = list.GetHalfEdges().PickHigher(other.GetHalfEdges());
                if (higher.GetList().GetRootNode() == null)
                {
                    return false;
                }

                target = higher.GetList().AsNode();
            }
            else if (preferOwner)
            {
                target = list.GetOwner();
                if (target == null)
                {
                    return false;
                }
            }
            else
            {
                if (list.GetRootNode() == null)
                {
                    return false;
                }

                target = list.AsNode();
            }

            Link(target);
            return true;
        }

        return true;
    }

    public void Link(ConstraintNode node)
    {
        if (IsAncestorOf(node))
        {
            return;
        }

        // Swapping the two successor pointers splices two rings into one: A→B→A and C→C become
        // A→C→B→A.
        ConstraintNode next = node.ringNext;
        node.ringNext = ringNext;
        ringNext = next;
    }

    public bool HasNoStep()
    {
        return xStep == 0 && yStep == 0;
    }

    /// <summary>
    /// True while other nodes share this node's ring.
    /// </summary>
    public bool HasDistinctOwner()
    {
        return ringNext != this;
    }
}
