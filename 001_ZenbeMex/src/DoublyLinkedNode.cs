/*
 * Keeps a doubly linked list of nodes through head and tail fields, and each node holds its own
 * previous, next and owner links. InsertBetween and RemoveNode keep the neighbours, head, tail and
 * owner consistent, and CollectNodes walks forward into a separate list that the structural
 * methods work from. RecalculateAll drives layout over every node from tail to head, and GetBounds
 * reports the tail's bounds.
 */
using System;

internal abstract class DoublyLinkedNode : ICloneable
{
    private ICloneable head;
    private ICloneable tail;

    protected DoublyLinkedNode()
    {
    }

    /// <summary>
    /// With no anchors given, the node goes before the current head. Given before, it goes between
    /// before and its predecessor; otherwise it goes after the given node. If both are null and the
    /// list is empty, the node's links are left as they are and it becomes both head and tail.
    /// </summary>
    internal override void InsertBetween(ICloneable after, ICloneable before, ICloneable node)
    {
        if (before == null && after == null && GetHead() != null)
        {
            before = GetHead();
        }
        if (before != null)
        {
            node.SetPrevious(before.GetPrevious());
            node.SetNext(before);
        }
        else if (after != null)
        {
            node.SetPrevious(after);
            node.SetNext(after.GetNext());
        }
        if (node.GetNext() != null)
        {
            node.GetNext().SetPrevious(node);
        }
        if (node.GetPrevious() != null)
        {
            node.GetPrevious().SetNext(node);
        }
        // This check runs after linking, so the head's previous is the new node only when it was
        // inserted in front of the head.
        if (GetHead() == null || GetHead().GetPrevious() == node)
        {
            SetHead(node);
        }
        if (GetTail() == null || GetTail().GetNext() == node)
        {
            SetTail(node);
        }
        node.SetOwner(this);
    }

    /// <summary>
    /// Head and tail must move before the node's links are cleared, because they are read from
    /// those links; removing the last node calls OnEmpty.
    /// </summary>
    internal override void RemoveNode(ICloneable node)
    {
        if (GetHead() == node)
        {
            SetHead(GetHead().GetNext());
        }
        if (GetTail() == node)
        {
            SetTail(GetTail().GetPrevious());
        }
        if (node.GetPrevious() != null)
        {
            node.GetPrevious().SetNext(node.GetNext());
        }
        if (node.GetNext() != null)
        {
            node.GetNext().SetPrevious(node.GetPrevious());
        }
        node.SetPrevious(null);
        node.SetNext(null);
        node.SetOwner(null);
        if (GetHead() == null)
        {
            OnEmpty();
        }
    }

    /// <summary>
    /// A null from starts at the head; until is excluded, and a null until walks to the end.
    /// </summary>
    internal override System.Collections.Generic.IList<ICloneable> CollectNodes(ICloneable from, ICloneable until)
    {
        ICloneable current = from;
        if (current == null)
        {
            current = GetHead();
        }
        System.Collections.Generic.IList<ICloneable> result = new System.Collections.Generic.List<ICloneable>();
        while (current != null && until != current)
        {
            result.Add(current);
            current = current.GetNext();
        }

        return result;
    }

    internal override void ReplaceRange(ICloneable node)
    {
        GetOwner().InsertBetween(this, null, CreateSibling());
        if (node.GetNext() == null)
        {
            return;
        }
        System.Collections.Generic.IList<ICloneable> following = CollectNodes(node.GetNext(), null);
        for (int i = following.Count - 1; i >= 0; i--)
        {
            following[i].ReplaceRange(null);
        }
    }

    internal override void RemoveSuccessors()
    {
        if (GetNext() == null)
        {
            return;
        }
        ReplaceRange(GetNext().GetAnchor());
        // Nodes are gathered first so that the removals do not change the links the loop walks.
        System.Collections.Generic.IList<ICloneable> nodes = GetNext().CollectNodes(null, null);
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].RemoveNode(null);
        }
    }

    internal override void RecalculateAll()
    {
        // Two passes: every node runs UpdateLayout before any node runs CommitLayout.
        for (ICloneable node = GetTail(); node != null; node = node.GetPrevious())
        {
            node.UpdateLayout();
        }
        for (ICloneable node2 = GetTail(); node2 != null; node2 = node2.GetPrevious())
        {
            node2.CommitLayout();
        }
    }

    internal ICloneable GetHead()
    {
        return head;
    }

    internal void SetHead(ICloneable node)
    {
        head = node;
    }

    internal ICloneable GetTail()
    {
        return tail;
    }

    internal void SetTail(ICloneable node)
    {
        tail = node;
    }

    internal bool HasNoHead()
    {
        return GetHead() == null;
    }

    internal NodeHub GetNodeHub()
    {
        return NodeHub.Create(GetHead(), true);
    }

    internal override IRunCollection GetBounds()
    {
        if (GetTail() != null)
        {
            return GetTail().GetBounds();
        }
        return null;
    }
}
