/*
 * Pairs an owner object with a linked list of MemberValueTracker nodes that callers fill through
 * GetNodes. GetLastNode returns the most recently appended node, or null when the list is empty.
 */
using System.Collections.Generic;

internal sealed class LinkedItemHolder
{
    private readonly object owner;
    private readonly LinkedList<MemberValueTracker> nodes = new LinkedList<MemberValueTracker>();

    internal LinkedItemHolder(object target)
    {
        owner = target;
    }

    internal object GetOwner()
    {
        return owner;
    }

    internal LinkedList<MemberValueTracker> GetNodes()
    {
        return nodes;
    }

    internal MemberValueTracker GetLastNode()
    {
        if (this.nodes.Count <= 0)
        {
            return    null;
        }

        return this.nodes.Last.Value;
    }
}
