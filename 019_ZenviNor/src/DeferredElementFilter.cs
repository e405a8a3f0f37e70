/*
 * Holds back the end events of labeled nodes on their way to the base GeometryLoader2 output, so
 * that consecutive entities producing nodes with the same label can continue one open node instead
 * of closing and reopening it. During a VisitEntity pass, starts are tracked on openStarts, and an
 * end whose label matches the top of that stack is swallowed and moved to matchedEnds. When the
 * pass finishes, those nodes become pendingEnds. A later start carrying the label at the front of
 * pendingEnds is skipped and that node is reopened. Text, tolerance changes, other starts and
 * non-entity states first emit every pending end through FlushPendingEnds.
 */
using System.Collections.Generic;

internal sealed class DeferredElementFilter : GeometryLoader2
{
    /// <summary>
    /// FIFO of nodes whose end event was swallowed but not yet emitted. Its front is the only node
    /// a following start can reopen, and it persists across entity visits.
    /// </summary>
    private Queue<NodeBase5> pendingEnds;

    /// <summary>
    /// Nodes whose end matched the innermost open start during the current pass, with the most
    /// recently matched on top. It is replaced with a fresh stack at each VisitEntity pass and set
    /// to null afterwards.
    /// </summary>
    private Stack<NodeBase5> matchedEnds;

    /// <summary>
    /// Labeled starts seen during the current pass, innermost on top; TryDeferEnd compares incoming
    /// ends against its top.
    /// </summary>
    private Stack<NodeBase5> openStarts;

    /// <summary>
    /// For VisitEntity, tracking stacks are reset around the visit, and whatever was matched during
    /// it is moved into pendingEnds so the ends stay open for the next entity. Any other state
    /// emits pending ends before visiting.
    /// </summary>
    public override void HandleStateChange(NodeBase5 node, ParentNode state)
    {
        if (state == ParentNode.VisitEntity)
        {
            matchedEnds = new Stack<NodeBase5>();
            openStarts = new Stack<NodeBase5>();
            VisitWithFlags(node, state);
            if (pendingEnds == null)
            {
                pendingEnds = new Queue<NodeBase5>();
            }

            if (matchedEnds != null)
            {
                // Ends arrive innermost first, so the outermost matched node is on top and is
                // enqueued first. For A enclosing B, the queue becomes A, B, with A at the front.
                while (matchedEnds.Count > 0)
                {
                    pendingEnds.Enqueue(matchedEnds.Pop());
                }
            }

            matchedEnds = null;
            openStarts = null;
        }
        else
        {
            FlushPendingEnds();
            VisitWithFlags(node, state);
        }
    }

    public override void Add5(ToleranceValue value)
    {
        // Starting a new tolerance scope emits deferred ends first so the nesting stays correct.
        FlushPendingEnds();
        base.Add5(value);
    }

    /// <summary>
    /// Closing a tolerance scope also writes deferred ends first.
    /// </summary>
    public override void Remove5(ToleranceValue value)
    {
        FlushPendingEnds();
        base.Remove5(value);
    }

    /// <summary>
    /// A start that reopens a pending node is dropped entirely; any other start has the pending
    /// ends written before it.
    /// </summary>
    public override void Add4(VisitableNode2 node)
    {
        if (!TrySkipStart(node))
        {
            FlushPendingEnds();
            base.Add4(node);
        }
    }

    /// <summary>
    /// Ends accepted by TryDeferEnd are held back; all others go straight to the base without
    /// flushing.
    /// </summary>
    public override void Remove4(VisitableNode2 node)
    {
        if (!TryDeferEnd(node))
        {
            base.Remove4(node);
        }
    }

    /// <summary>
    /// Same skip-or-flush rule as Add4, applied to groups.
    /// </summary>
    public override void Add2(ShapeGroup group)
    {
        if (!TrySkipStart(group))
        {
            FlushPendingEnds();
            base.Add2(group);
        }
    }

    public override void Remove2(ShapeGroup group)
    {
        if (!TryDeferEnd(group))
        {
            base.Remove2(group);
        }
    }

    public override void AddText(TextShape shape)
    {
        FlushPendingEnds();
        base.AddText(shape);
    }

    /// <summary>
    /// Reverses the queue through a stack so ends come out innermost first: a queue of A, B emits
    /// the end of B and then A. Each node is routed by runtime type to the base Remove4 or Remove2
    /// directly, so the deferral checks in this class's overrides are bypassed.
    /// </summary>
    private void FlushPendingEnds()
    {
        if (pendingEnds == null || pendingEnds.Count == 0)
        {
            return;
        }

        Stack<NodeBase5> stack = new Stack<NodeBase5>();
        while (pendingEnds.Count > 0)
        {
            stack.Push(pendingEnds.Dequeue());
        }

        while (stack.Count > 0)
        {
            NodeBase5 node = stack.Pop();
            if (node is VisitableNode2)
            {
                base.Remove4((VisitableNode2)node);
            }

            if (node is ShapeGroup)
            {
                base.Remove2((ShapeGroup)node);
            }
        }
    }

    /// <summary>
    /// Defers only a labeled node whose label equals that of the innermost tracked start, comparing
    /// the strings by value. Null or unlabeled nodes, and calls with nothing tracked, return false
    /// so the caller emits the end at once.
    /// </summary>
    private bool TryDeferEnd(NodeBase5 node)
    {
        if (node == null || string.IsNullOrEmpty(node.GetLabel()))
        {
            return false;
        }

        if (openStarts != null && openStarts.Count > 0 && openStarts.Peek().GetLabel() == node.GetLabel())
        {
            if (matchedEnds == null)
            {
                matchedEnds = new Stack<NodeBase5>();
            }

            matchedEnds.Push(openStarts.Pop());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the start should be dropped because it reopens the node at the front
    /// of pendingEnds.
    /// </summary>
    private bool TrySkipStart(NodeBase5 node)
    {
        if (node == null || string.IsNullOrEmpty(node.GetLabel()))
        {
            // An unlabeled start whose parent has the same label as the parent of the last matched
            // node releases all matched ends into pendingEnds. The caller's flush then closes them
            // before this start is emitted.
            if (node != null && node.GetParent() != null && matchedEnds != null && matchedEnds.Count > 0 && matchedEnds.Peek().GetParent() != null && matchedEnds.Peek().GetParent()
                .GetLabel() == node.GetParent().GetLabel())
            {
                if (pendingEnds == null)
                {
                    pendingEnds = new Queue<NodeBase5>();
                }

                while (matchedEnds.Count > 0)
                {
                    pendingEnds.Enqueue(matchedEnds.Pop());
                }
            }

            return false;
        }

        // With nothing pending, a labeled start is tracked as open. The same parent-label rule
        // then releases matched ends so they are flushed ahead of it.
        if (pendingEnds == null || pendingEnds.Count == 0)
        {
            if (openStarts == null)
            {
                openStarts = new Stack<NodeBase5>();
            }

            openStarts.Push(node);
            if (node.GetParent() != null && matchedEnds != null && matchedEnds.Count > 0 && matchedEnds.Peek().GetParent() != null && matchedEnds.Peek().GetParent().GetLabel() ==
                node.GetParent().GetLabel())
            {
                if (pendingEnds == null)
                {
                    pendingEnds = new Queue<NodeBase5>();
                }

                while (matchedEnds.Count > 0)
                {
                    pendingEnds.Enqueue(matchedEnds.Pop());
                }
            }

            return false;
        }

        if (openStarts == null)
        {
            openStarts = new Stack<NodeBase5>();
        }

        // When the front pending node has the same label, it goes back on openStarts in place of
        // the new start and its end stays suppressed.
        if (pendingEnds.Peek().GetLabel() == node.GetLabel())
        {
            openStarts.Push(pendingEnds.Dequeue());
            return true;
        }

        // A non-matching start is tracked but reported as not skipped, so the caller flushes every
        // pending end before emitting it.
        openStarts.Push(node);
        return false;
    }
}
