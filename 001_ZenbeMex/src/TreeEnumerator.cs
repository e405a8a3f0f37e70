using System;

internal sealed class TreeEnumerator
{
    private readonly SequencedSlots slots;
    private IVersionable current;
    private IVersionable currentNext;

    internal TreeEnumerator()
    {
        slots = new SequencedSlots();
    }

    /// <summary>Clone the tree.</summary>
    private TreeEnumerator(TreeEnumerator source)
    {
        // The clone shares the same slots, so inserts and removals through either enumerator
        // affect both.
        slots = source.slots;
        current = source.current;
        currentNext = source.currentNext;
    }

    internal void Reset()
    {
        currentNext = null;
        current = null;
    }

    internal IVersionable Current()
    {
        if (current == null)
            return null;

        // Skip all subsequent deleted rules.
        if (current.HasDefaultOrder())
        {
            // Walks toward previous nodes past removed ones; if none remain, current and
            // currentNext both end up null.
            while (current != null && current.HasDefaultOrder())
                current = current.GetPreviousNode();

            currentNext = current == null ? null : current.GetNextNode();
        }

        return current;
    }

    internal IVersionable CurrentLeft()
    {
        return current?.GetPreviousNode();
    }

    internal IVersionable CurrentRight()
    {
        return current?.GetNextNode();
    }

    internal bool MoveNext()
    {
        if (IsTreeEmpty())
            return false; // No rules.

        if (current == null)
        {
            // Starts at the first node only from the reset state; if currentNext is set, the
            // cursor has already run off the end and stays there.
            return currentNext == null && MoveToFirst();
        }

        // Keeping the node just left lets MovePrevious step back into the sequence after forward
        // movement ran past the end.
        currentNext = current;
        current = current.GetPreviousNode();

        // Step over subsequent deleted rules.
        while (current != null && current.HasDefaultOrder())
            current = current.GetPreviousNode();

        if (current != null)
            currentNext = current.GetNextNode();

        return current != null;
    }

    internal bool MovePrevious()
    {
        if (IsTreeEmpty())
            return false; // No rules.

        // Resynchronises currentNext when the links were changed by an insert or remove since the
        // last move.
        if (current != null && current.GetNextNode() != currentNext)
        {
            currentNext = current.GetNextNode();
        }

        if (currentNext == null)
        {
            // Don't need to reset the current pointer in this case.
            if (current == null)
                return false;

            // Stepping back past the head end clears both pointers, so MoveNext then restarts from
            // the first node.
            Reset();
            return false;
        }

        current = currentNext;
        currentNext = currentNext.GetNextNode();
        return true;
    }

    internal bool MoveToFirst()
    {
        if (IsTreeEmpty())
            return false; // No rules.

        // GetFirst is the head; forward movement follows previous links away from it, so it is
        // where MoveNext begins.
        current = slots.GetFirst();
        currentNext = null;
        return true;
    }

    internal bool MoveToLast()
    {
        if (IsTreeEmpty())
            return false; // No rules.

        current = slots.GetSecond();
        currentNext = current.GetNextNode();
        return true;
    }

    internal void SetCurrent(IVersionable node)
    {
        if (!TrySetCurrent(node))
            throw new InvalidOperationException(StringTable2.Lookup(-2076975484));
    }

    internal bool TrySetCurrent(IVersionable node)
    {
        // A node with the default order is treated as removed and cannot become current.
        if (node.HasDefaultOrder())
            return false; // An attempt to set a rule that has been deleted.

        current = node;
        currentNext = current.GetNextNode();
        return true;
    }

    internal bool IsAtFirst()
    {
        if (current == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076975397));

        return current == slots.GetFirst();
    }

    internal bool IsAtLast()
    {
        if (current == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076975397));

        return current == slots.GetSecond();
    }

    internal bool AtEnd()
    {
        return current == null;
    }

    internal bool IsTreeEmpty()
    {
        return slots.GetFirst() == null;
    }

    internal bool HasPendingNext()
    {
        return current == null && currentNext != null;
    }

    internal bool HasMultiple()
    {
        return !IsTreeEmpty() && slots.GetFirst().GetPreviousNode() != null;
    }

    internal static bool CompareNodes(IVersionable first, IVersionable second)
    {
        // Return true when first has a higher priority than second.
        if (first == second)
            return false; // Same rule in ruleset.

        // Lower order wins; sequence breaks ties only among equal orders, and two distinct nodes
        // equal on both violate the ordering rule and throw.
        if (first.GetOrder() != second.GetOrder())
            return first.GetOrder() < second.GetOrder();

        if (first.GetSequence() != second.GetSequence())
            return first.GetSequence() < second.GetSequence();

        throw new InvalidOperationException(StringTable2.Lookup(-2076975367));
    }

    /// <summary>Sets the specified node as the head of the tree.</summary>
    private void InsertFirstNode(IVersionable node)
    {
        node.SetOrder(slots.NextNumber());
        slots.SetFirst(node);
        slots.SetSecond(node);
        currentNext = node;
    }

    internal void InsertAfter(IVersionable node)
    {
        // Only a node with the default order, that is not currently linked, may be inserted.
        if (!node.HasDefaultOrder())
            throw new InvalidOperationException(StringTable2.Lookup(-2076978926));

        // This node is the first node inserted into the tree.
        if (IsTreeEmpty())
        {
            InsertFirstNode(node);
            return;
        }

        if (current == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076975397));

        // Set the nodes Right as the current Next and the next nodes Left as the current node.
        node.SetNextNode(current.GetNextNode());
        current.SetNextNode(node);

        // Set the new node's parent as the current node
        node.SetPreviousNode(current);

        // And if the new node is at the end of the tree.
        if (node.GetNextNode() == null)
        {
            // A new head takes an order one below its previous node, so order values fall toward
            // the head end.
            node.SetOrder(node.GetPreviousNode().GetOrder() - 1);
            slots.SetFirst(node);
        }
        else
        {
            node.GetNextNode().SetPreviousNode(node);

            // Balance the nodes one more if necessary.
            if (node.GetPreviousNode().GetOrder() > node.GetNextNode().GetOrder() + 1)
            {
                node.SetOrder(node.GetNextNode().GetOrder() + 1);
            }
            else
            {
                node.SetOrder(node.GetNextNode().GetOrder());
                RebalanceSequence(node);
            }
        }

        // Set the current nodes next pointer to the next node after this one in the tree.
        currentNext = current.GetNextNode();
    }

    internal bool InsertBefore(IVersionable node)
    {
        if (!node.HasDefaultOrder())
            throw new InvalidOperationException(StringTable2.Lookup(-2076978926));

        // This node is the first node inserted into the tree.
        if (IsTreeEmpty())
        {
            InsertFirstNode(node);
        }
        else if (current == null)
        {
            return false;
        }
        else
        {
            IVersionable previous = current.GetPreviousNode();
            current.SetPreviousNode(node);
            node.SetNextNode(current);
            node.SetPreviousNode(previous);

            // Add it to the position before the current node but after the previous.
            if (previous == null)
            {
                // A node with no previous neighbour becomes the tail and takes a fresh number from
                // the slots counter.
                slots.SetSecond(node);
                node.SetOrder(slots.NextNumber());
            }
            else
            {
                previous.SetNextNode(node);

                // Balance the nodes one more if necessary.
                if (previous.GetOrder() > current.GetOrder() + 1)
                {
                    node.SetOrder(current.GetOrder() + 1);
                }
                else
                {
                    node.SetOrder(current.GetOrder());
                    RebalanceSequence(node);
                }
            }
        }

        return true;
    }

    /// <summary>Lops off the current rule.</summary>
    internal void RemoveCurrent()
    {
        if (current == null)
            return;

        // Remove the node s from the tree.
        IVersionable next = current.GetNextNode();
        IVersionable previous = current.GetPreviousNode();

        if (next == null)
            slots.SetFirst(previous); // After s is the head.
        else
            next.SetPreviousNode(previous);

        if (previous == null)
            slots.SetSecond(next); // New tail.
        else
            previous.SetNextNode(next);

        // Resetting the order marks the node as removed, which Current and TrySetCurrent rely on;
        // the cursor moves to the previous node and keeps next so moving back still works.
        current.ResetOrder();
        current = previous;
        currentNext = next;
    }

    internal TreeEnumerator Clone()
    {
        return new TreeEnumerator(this);
    }

    /// <summary>
    /// Worker method to recompute the sequence of the specified node and shift the following nodes when needed.
    /// </summary>
    private static void RebalanceSequence(IVersionable target)
    {
        // When target shares no order value with its previous neighbour, it only has to sort after the
        // next node, so its sequence is the next node's plus a wide gap of 1000000000, leaving
        // room for later inserts.
        if (target.GetPreviousNode().GetOrder() != target.GetOrder())
        {
            target.SetSequence(target.GetNextNode().GetSequence() + 1000000000L);
        }
        else
        {
            // Next sequence + 1 keeps target after its next neighbour; it is used only if it still
            // stays below the previous node's sequence, so target falls strictly between the two.
            long priority = target.GetNextNode().GetSequence() + 1;
            if (priority < target.GetPreviousNode().GetSequence())
            {
                target.SetSequence(priority);
            }
            else
            {
                // No room left between the neighbours: target takes next + 100000, then each previous
                // node with the same order whose sequence is not above target is pushed up by another
                // 100000 until the order changes or a larger sequence is reached. Example: next =
                // 5, target gets 100005, a previous node at 3 becomes 200005.
                priority = target.GetNextNode().GetSequence() + 100000;
                target.SetSequence(priority);
                for (IVersionable node = target.GetPreviousNode(); node != null && node.GetOrder() == target.GetOrder() && node.GetSequence() <= priority; node = node.GetPreviousNode())
                {
                    priority += 100000;
                    node.SetSequence(priority);
                }
            }
        }
    }

    internal IVersionable GetFirstNode()
    {
        return slots.GetFirst();
    }

    internal IVersionable GetLastNode()
    {
        return slots.GetSecond();
    }

    internal IVersionable FindByName(string name)
    {
        IVersionable node = slots.GetFirst();
        for (; node != null; node = node.GetPreviousNode())
            if (node.ToString() == name)
                return node;

        // Reaching here node is null, so a missing name returns null.
        return node;
    }
}
