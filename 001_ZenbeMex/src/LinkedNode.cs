/*
 * Layout node for a note. It takes its width from its parent's bounds and its height from its last
 * child, and ignores attempts to set X, width, height or layout order. Nodes of one note are
 * chained through sibling links, with GetPrevious reading NextSibling and GetNext reading
 * PreviousSibling. LinkAt moves this node to the start or end of another LayoutNodeBase. It either
 * hands its children to an adjacent linked node in the same parent, or unlinks this node and
 * splices it in there.
 */
using System.Collections.Generic;

internal sealed class LinkedNode : LayoutItem4
{
    public LinkedNode()
    {
    }

    internal override DocumentPartKinds Kind()
    {
        return DocumentPartKinds.Note;
    }

    internal override int X()
    {
        return 0;
    }

    internal override void SetX(int value)
    {
    }

    internal override int Width()
    {
        // Width is recomputed from the parent's bounds on every read, so the no-op SetWidth cannot
        // leave it out of date. The cast throws if the parent is not a LayoutNodeBase.
        base.SetWidth(((LayoutNodeBase)Parent()).GetBounds().Width);
        return base.Width();
    }

    internal override void SetWidth(int value)
    {
    }

    internal void SyncWidth()
    {
        // Places the node vertically. The last child sits at the bottom of the owner's story
        // layout; any other child goes directly below the previous entity.
        if (IsLastChild())
        {
            LayoutNodeBase owner = (LayoutNodeBase)Parent();
            SetY(owner.GetStoryLayout().Bottom());
        }
        else
        {
            LayoutEntity previous = PreviousEntity();
            SetY(previous.Bottom());
        }
    }

    internal override int ContentHeight()
    {
        // int.MinValue marks a hidden node, so it stays distinct from 0, which means a visible
        // node with no children.
        if (!GetVisible())
            return int.MinValue;

        if (HasNoChildren())
            return 0;

        return LastChild().Y() + LastChild().ContentHeight();
    }

    internal override void OnResized(int value)
    {
    }

    internal override int Height()
    {
        if (!GetVisible())
            return int.MinValue;

        // Height is taken from the last child's Bottom on every read and is 0 for a childless
        // node.
        base.SetHeight(HasNoChildren() ? 0 : LastChild().Bottom());
        return base.Height();
    }

    internal override void SetHeight(int value)
    {
    }

    internal override int GetLayoutOrder()
    {
        return Parent().GetLayoutOrder();
    }

    internal override void SetLayoutOrder(int value)
    {
    }

    internal override void MoveChildTo(LayoutEntity child, CompositeNode5 target)
    {
        if (child.Kind() != DocumentPartKinds.Note && target is LayoutNodeBase)
        {
            LayoutNodeBase node = (LayoutNodeBase)target;
            target = node.GetFirstElement();
            // A copy of this node is made when the target has no children or its first element has
            // a different parent than this node. The copy is placed through InsertNode in this
            // node's parent, appended to the target, and then receives the child.
            if (node.HasNoChildren() || node.GetFirstElement().GetParent() != GetParent())
            {
                CompositeNode5 copy = (CompositeNode5)CloneShallow();
                GetParent().InsertNode(this, NextSibling(), copy, false);
                node.AppendChild(copy);
                target = copy;
            }
        }

        base.MoveChildTo(child, target);
    }

    internal LinkedNode GetPrevious()
    {
        return (LinkedNode)NextSibling();
    }

    internal LinkedNode GetNext()
    {
        return (LinkedNode)PreviousSibling();
    }

    internal void LinkAt(LayoutNodeBase refNode, bool atStart)
    {
        // When an adjacent linked node already sits in the same parent, this node's children are
        // moved into it and this node itself stays where it is.
        if (atStart && GetPrevious() != null && GetPrevious().GetParent() == GetParent())
        {
            RelinkChildren(GetPrevious(), true);
            return;
        }

        if (!atStart && GetNext() != null && GetNext().GetParent() == GetParent())
        {
            RelinkChildren(GetNext(), false);
            return;
        }

        if (Parent() == refNode)
            return;

        LayoutNodeBase oldOwner = (LayoutNodeBase)Parent();

        Parent().RemoveChild(this, true);
        RaiseEvent(NodeKind5.Removed);

        // Closes the gap left in the chain by removing this node, joining its former neighbours to
        // each other.
        if (GetNext() != null)
            GetNext().SetNextSibling(GetPrevious());

        if (GetPrevious() != null)
            GetPrevious().SetPreviousSibling(GetNext());

        LinkedNode mPrevNode, mNextNode;

        // At the start of refNode, mPrevNode is the old owner's last element, or this node's old
        // PreviousSibling when there is none. mNextNode is refNode's first element, or the first
        // child of refNode's PreviousSibling2 when refNode has none. If both resolve to the same
        // node, mNextNode is dropped.
        if (atStart)
        {
            mPrevNode = oldOwner.GetLastElement() != null ? oldOwner.GetLastElement() : GetNext();
            mNextNode = refNode.GetFirstElement();
            if (refNode.GetFirstElement() == null && refNode.PreviousSibling2() != null)
                mNextNode = (LinkedNode)refNode.PreviousSibling2().FirstChild();

            if (mNextNode == mPrevNode)
                mNextNode = null;
        }
        else
        {
            // The end case mirrors the start case. If both sides resolve to the same node, it is
            // mPrevNode that is dropped.
            mPrevNode = refNode.GetLastElement();
            if (refNode.GetLastElement() == null && refNode.NextSibling2() != null)
                mPrevNode = (LinkedNode)refNode.NextSibling2().LastChild();
            if (mPrevNode != null)
                mNextNode = mPrevNode.GetPrevious();
            else
                mNextNode = oldOwner.GetFirstElement() != null ? oldOwner.GetFirstElement() : GetPrevious();

            if (mNextNode == mPrevNode)
                mPrevNode = null;
        }

        SetPreviousSibling(null);
        SetNextSibling(null);
        // Splices this node between mPrevNode and mNextNode, updating both sides of each link.
        SetPreviousSibling(mPrevNode);

        if (mPrevNode != null)
            mPrevNode.SetNextSibling(this);

        SetNextSibling(mNextNode);
        if (mNextNode != null)
            mNextNode.SetPreviousSibling(this);

        refNode.RaiseEvent(NodeKind5.Inserted);
        // At the start this node becomes refNode's first child, and also its last child if refNode
        // was empty; the end case is the reverse.
        if (atStart)
        {
            refNode.SetFirstChild(this);
            if (refNode.LastChild() == null)
                refNode.SetLastChild(this);
        }
        else
        {
            refNode.SetLastChild(this);
            if (refNode.FirstChild() == null)
                refNode.SetFirstChild(this);
        }

        SetParent(refNode);
    }

    internal void RelinkChildren(LinkedNode refNode, bool atStart)
    {
        IList<LayoutEntity> refNodeChilds = GetChildRange(null, null);

        if (atStart)
        {
            // With atStart the children are attached from last to first; otherwise from first to
            // last.
            for (int i = refNodeChilds.Count - 1; i >= 0; i--)
                refNodeChilds[i].Attach(refNode);
        }
        else
        {
            for (int i = 0; i < refNodeChilds.Count; i++)
                refNodeChilds[i].Attach(refNode);
        }
    }
}
