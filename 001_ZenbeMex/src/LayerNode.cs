/*
 * Defines a note node that lives in a LayoutLine and is chained to other LayerNode instances
 * through previous and next links across lines. Width, depth and offset are recomputed from the
 * container line or the last child on each read, and their setters, like SetIndex and SetPosition,
 * do nothing. Attach sends non-note entities into the line's leading note node, creating a copy of
 * this node when none of the same layer exists. Rearrange moves the node into another line as its
 * first or last child, or hands its children to an adjacent node of the same layer, then splices
 * the link chain.
 */
using System.Collections.Generic;

internal sealed class LayerNode : LayoutNode
{
    internal override LayoutElementKinds GetKind()
    {
        return LayoutElementKinds.Note;
    }

    internal override int GetIndex()
    {
        // The index is fixed at 0 and SetIndex ignores its argument.
        return 0;
    }

    internal override void SetIndex(int index)
    {
    }

    internal override int GetWidth()
    {
        // The width is copied from the container line's bounds on every read, so the container
        // must be a LayoutLine or the cast throws.
        base.SetWidth(((LayoutLine)GetContainer()).GetBounds().Width);
        return base.GetWidth();
    }

    internal override void SetWidth(int width)
    {
    }

    internal void Relink()
    {
        // An end marker sits at the bottom of the line's last item; any other node sits at the
        // bottom of its previous sibling, which must exist.
        if (IsEndMarker())
        {
            var line = (LayoutLine)GetContainer();
            SetVerticalPosition(line.GetLastItem().Bottom());
            return;
        }
        LayoutEntity2 previous = PreviousSibling();
        SetVerticalPosition(previous.Bottom());
    }

    internal override int GetExtent()
    {
        if (!IsAttached())
        {
            // int.MinValue marks a detached node; GetDepth uses the same value.
            return int.MinValue;
        }

        if (IsEmpty())
        {
            return 0;
        }
        else
        {
            // For example, a last child with top 40 and extent 15 gives 55.
            return LastChild().Top() + LastChild().GetExtent();
        }
    }

    internal override void SetPosition(int position)
    {
    }

    internal override int GetDepth()
    {
        if (!IsAttached())
        {
            return int.MinValue;
        }
        // The base depth is refreshed on each read: 0 when empty, otherwise the last child's
        // bottom.
        base.SetDepth(IsEmpty() ? 0 : LastChild().Bottom());
        return base.GetDepth();
    }

    internal override void SetDepth(int depth)
    {
    }

    internal override int GetOffset()
    {
        return GetContainer().GetOffset();
    }

    internal override void SetOffset(int offset)
    {
    }

    internal override void Attach(LayoutEntity2 entity, CellItem container)
    {
        // Note entities and non-line containers go straight to the base; other entities are
        // redirected to the line's leading note node.
        if (entity.Kind() != LayoutElementKinds.Note && container is LayoutLine)
        {
            var line = (LayoutLine)container;
            container = line.GetNoteBefore();
            // When the line is empty or its leading note belongs to another layer, a shallow copy
            // is inserted into this node's layer, appended to the line and used as the container.
            if (line.IsEmpty() || line.GetNoteBefore().GetLayer() != GetLayer())
            {
                var copy = (CellItem)ShallowCopy();
                GetLayer().Insert(this, PreviousLink(), (LayoutEntity2)copy, false);
                line.Append((LayoutEntity2)copy);
                container = copy;
            }
        }
        base.Attach(entity, container);
    }

    internal LayerNode GetPrevious()
    {
        return (LayerNode)PreviousLink();
    }

    internal LayerNode GetNext()
    {
        return (LayerNode)NextLink();
    }

    internal void Rearrange(LayoutLine line, bool isFirst)
    {
        // Placing first next to a same-layer previous node merges instead: children move into it
        // in reverse order and this node stays where it is.
        if (isFirst && GetPrevious() != null && GetPrevious().GetLayer() == GetLayer())
        {
            MoveChildren(GetPrevious(), true);
            return;
        }

        if (!isFirst && GetNext() != null && GetNext().GetLayer() == GetLayer())
        {
            MoveChildren(GetNext(), false);
            return;
        }

        // Already in the target line, so links and children stay as they are.
        if (GetContainer() == line)
        {
            return;
        }

        var oldLine = (LayoutLine)GetContainer();
        // The node leaves its old line and is spliced out of the chain by joining its neighbours;
        // its own links still point at them, so GetNext and GetPrevious below read the old
        // neighbours.
        GetContainer().RemoveChild(this, true);
        SetFlag(ChangeFlags.Removed);
        if (GetNext() != null)
        {
            GetNext().SetPreviousLink(GetPrevious());
        }

        if (GetPrevious() != null)
        {
            GetPrevious().SetNextLink(GetNext());
        }

        LayerNode next, previous;
        if (isFirst)
        {
            // As first child, the new next is the old line's trailing note or the old next, and
            // the new previous is the target line's leading note or the first child of the line's
            // preceding node.
            next = oldLine.GetNoteAfter() != null ? oldLine.GetNoteAfter() : GetNext();
            previous = line.GetNoteBefore();
            if (line.GetNoteBefore() == null && line.GetPrecedingNode() != null)
            {
                previous = (LayerNode)line.GetPrecedingNode().FirstChild();
            }

            // If both sides resolve to one node, the previous side is dropped so the node is not
            // linked to it twice.
            if (previous == next)
            {
                previous = null;
            }
        }
        else
        {
            // As last child, next comes from the target line's trailing note or the following
            // node's last child, and previous is taken from next or the old line.
            next = line.GetNoteAfter();
            if (line.GetNoteAfter() == null && line.GetFollowingNode() != null)
            {
                next = (LayerNode)line.GetFollowingNode().LastChild();
            }

            if (next != null)
            {
                previous = next.GetPrevious();
            }
            else
            {
                previous = oldLine.GetNoteBefore() != null ? oldLine.GetNoteBefore() : GetPrevious();
            }

            if (previous == next)
            {
                next = null;
            }
        }

        // Both directions of each link are set so the chain stays consistent from either end.
        SetNextLink(null);
        SetPreviousLink(null);
        SetNextLink(next);
        if (next != null)
        {
            next.SetPreviousLink(this);
        }

        SetPreviousLink(previous);
        if (previous != null)
        {
            previous.SetNextLink(this);
        }

        line.SetFlag(ChangeFlags.Inserted);

        // If the line had no children, this node becomes both its first and last child.
        if (isFirst)
        {
            line.SetFirstChild(this);
            if (line.LastChild() == null)
            {
                line.SetLastChild(this);
            }
        }
        else
        {
            line.SetLastChild(this);
            if (line.FirstChild() == null)
            {
                line.SetFirstChild(this);
            }
        }

        SetContainer(line);
    }

    internal void MoveChildren(LayerNode target, bool reverse)
    {
        // The child list is fetched before any move; Rearrange passes reverse = true when the
        // target is the previous node.
        IList<LayoutEntity2> children = GetChildren(null, null);
        if (reverse)
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].MoveTo(target);
            }
            return;
        }

        for (int i = 0; i < children.Count; i++)
        {
            children[i].MoveTo(target);
        }
    }
}
