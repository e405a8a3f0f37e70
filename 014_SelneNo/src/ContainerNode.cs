/*
 * Keeps an ordered, lazily created list of child nodes and keeps each child's parent and index in
 * step with its position. Nodes whose IsLeaf returns true act as flat lists: adding or replacing
 * with one moves its children in rather than the node itself. After any change that shifts
 * positions, RebuildIndices renumbers children from the first moved slot. GetPath renders the
 * subtree as nested parenthesised text, and Attach checks parent and index links down the tree.
 */
using System;
using System.Collections;
using System.Text;

internal abstract class ContainerNode : ITreeNode
{
    /// <summary>
    /// Created on first add; while null, GetDepth reports 0 and GetChild returns null.
    /// </summary>
    protected IList children;

    public abstract override string ToString();

    public abstract ITreeNode GetParent();

    public abstract int GetName();

    public abstract int GetNodeType();

    public abstract void SetWeight(int weight);

    public abstract int GetLine();

    public abstract void SetLine(int line);

    public abstract string GetLabel();

    /// <summary>
    /// Counts direct children only, not tree height; RebuildIndices and Attach use it as their loop
    /// bound.
    /// </summary>
    public virtual int GetDepth()
    {
        if (children == null)
        {
            return 0;
        }

        return children.Count;
    }

    public virtual bool IsLeaf()
    {
        return false;
    }

    public virtual int GetPosition()
    {
        return 0;
    }

    public virtual int GetSize()
    {
        return 0;
    }

    /// <summary>
    /// Returns null past the end, but a negative index still reaches the list indexer, which
    /// throws; every child must be a ContainerNode for the cast.
    /// </summary>
    public virtual ITreeNode GetChild(int index)
    {
        if (children == null || index >= children.Count)
        {
            return null;
        }

        return (ContainerNode)children[index];
    }

    public IList GetChildren()
    {
        return children;
    }

    public virtual void AddChild(ITreeNode child)
    {
        if (child == null)
        {
            return;
        }

        ContainerNode node = (ContainerNode)child;
        // A flat node contributes its children rather than itself.
        if (node.IsLeaf())
        {
            // Both nodes holding the very same list object is rejected, since the loop below would
            // append into the list it reads.
            if (children != null && children == node.children)
            {
                throw new InvalidOperationException(StringDecoder.DecodeString(312692798));
            }

            if (node.children != null)
            {
                // With an existing list, each incoming child is appended and gets this node as
                // parent and its new last position as index.
                if (children != null)
                {
                    for (int count = node.children.Count, i = 0; i < count; i++)
                    {
                        ITreeNode item = (ITreeNode)node.GetChildren()[i];
                        children.Add(item);
                        item.SetParent(this);
                        item.SetIndex(children.Count - 1);
                    }

                    return;
                }

                // With no list of its own, this node takes the flat node's list object, so both
                // share it, and Reset sets every entry's parent and index.
                children = node.children;
                Reset();
            }
        }
        else
        {
            // The list comes from CreateChildList so subclasses can choose the list type.
            if (children == null)
            {
                children = CreateChildList();
            }

            children.Add(child);
            node.SetParent(this);
            node.SetIndex(children.Count - 1);
        }
    }

    /// <summary>
    /// Each item goes through AddChild, so flat nodes are spliced and null items skipped; a null
    /// items list fails on Count.
    /// </summary>
    public void AddRange(IList items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ITreeNode item = (ITreeNode)items[i];
            AddChild(item);
        }
    }

    public virtual void InsertChild(int index, ITreeNode child)
    {
        if (child == null)
        {
            return;
        }

        // Flat nodes are refused here, unlike AddChild, which splices them.
        if (child.IsLeaf())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312693717));
        }

        if (children == null)
        {
            children = CreateChildList();
        }

        // The slot is overwritten, not shifted, so index must already exist in the list.
        children[index] = child;
        child.SetParent(this);
        child.SetIndex(index);
    }

    /// <summary>
    /// Returns null without a list; otherwise index must be in range, and later siblings shift down
    /// one and are renumbered from index.
    /// </summary>
    public virtual object DeleteChild(int index)
    {
        if (children == null)
        {
            return null;
        }

        ContainerNode removed = (ContainerNode)children[index];
        children.RemoveAt(index);
        RebuildIndices(index);
        return removed;
    }

    /// <summary>
    /// Replaces the inclusive range startIndex..stopIndex with the new tree, or with its children
    /// when it is flat.
    /// </summary>
    public virtual void ReplaceChildren(int startIndex, int stopIndex, object tree)
    {
        if (children == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312693644));
        }

        // Example: start 2, stop 5 replaces 4 children.
        int replacedCount = stopIndex - startIndex + 1;
        ContainerNode newTree = (ContainerNode)tree;
        IList newChildren;
        if (newTree.IsLeaf())
        {
            newChildren = newTree.GetChildren();
        }
        else
        {
            newChildren = new ArrayList(1);
            newChildren.Add(newTree);
        }

        int newCount = newChildren.Count;
        int delta = replacedCount - newCount;
        // Equal counts: overwrite in place and set parent and index directly.
        if (delta == 0)
        {
            int j = 0;
            for (int i = startIndex; i <= stopIndex; i++)
            {
                ContainerNode item = (ContainerNode)newChildren[j];
                children[i] = item;
                item.SetParent(this);
                item.SetIndex(i);
                j++;
            }

            return;
        }

        // Fewer new children. Example: start 2, stop 5 with 2 new overwrites slots 2 and 3, then
        // removes at 4 twice.
        if (delta > 0)
        {
            for (int j = 0; j < newCount; j++)
            {
                children[startIndex + j] = newChildren[j];
            }

            int removeIndex = startIndex + newCount;
            for (int i = removeIndex; i <= stopIndex; i++)
            {
                // Removing always at removeIndex works because each removal shifts the next
                // unwanted child into that slot.
                children.RemoveAt(removeIndex);
            }

            // The loops above only assign slots; parents and indices of the overwritten and
            // shifted children are set here.
            RebuildIndices(startIndex);
            return;
        }

        // More new children. Example: start 1, stop 1 with 3 new overwrites slot 1, then inserts
        // at 2 and 3.
        int k = 0;
        for (; k < replacedCount; k++)
        {
            children[startIndex + k] = newChildren[k];
        }

        for (; k < newCount; k++)
        {
            children.Insert(startIndex + k, newChildren[k]);
        }

        RebuildIndices(startIndex);
    }

    protected internal virtual IList CreateChildList()
    {
        return new ArrayList();
    }

    public virtual void Reset()
    {
        RebuildIndices(0);
    }

    /// <summary>
    /// Sets index and parent for every child from startIndex to the end.
    /// </summary>
    public virtual void RebuildIndices(int startIndex)
    {
        for (int count = GetDepth(), i = startIndex; i < count; i++)
        {
            ITreeNode child = GetChild(i);
            child.SetIndex(i);
            child.SetParent(this);
        }
    }

    public virtual void Detach()
    {
        Attach(null, -1);
    }

    /// <summary>
    /// Checks that the given parent and index match GetClone and GetIndex, then repeats the check
    /// down the subtree. Detach passes null and -1, so it passes only where GetClone returns null
    /// and GetIndex returns -1.
    /// </summary>
    public virtual void Attach(ITreeNode parent, int index)
    {
        if (parent != GetClone())
        {
            throw new ArgumentException(
                StringDecoder.DecodeString(312693692)
                + (parent == null ? null : parent.ToString())
                + StringDecoder.DecodeString(312693590)
                + GetClone()?.ToString());
        }

        if (index != GetIndex())
        {
            throw new NotSupportedException(
                StringDecoder.DecodeString(312693606)
                + index.ToString()
                + StringDecoder.DecodeString(312693590)
                + GetIndex().ToString());
        }

        // Each child is cast to ErrorResult and checked against this node and its position.
        for (int count = GetDepth(), i = 0; i < count; i++)
        {
            ((ErrorResult)(object)GetChild(i)).Attach(this, i);
        }
    }

    public virtual int GetIndex()
    {
        return 0;
    }

    /// <summary>
    /// Discards the index; only subclasses that override this keep the positions the list methods
    /// assign.
    /// </summary>
    public virtual void SetIndex(int index)
    {
    }

    /// <summary>
    /// Returns null here, so Attach on this base accepts only a null parent.
    /// </summary>
    public virtual ITreeNode GetClone()
    {
        return null;
    }

    public virtual void SetParent(ITreeNode parent)
    {
    }

    /// <summary>
    /// Example: node a with children b and c gives "(a b c)"; a flat node emits only its children,
    /// space-separated.
    /// </summary>
    public virtual string GetPath()
    {
        if (children == null || children.Count == 0)
        {
            return ToString();
        }

        StringBuilder builder = new StringBuilder();
        if (!IsLeaf())
        {
            builder.Append('(');
            builder.Append(ToString());
            builder.Append(' ');
        }

        for (int i = 0; children != null && i < children.Count; i++)
        {
            ContainerNode child = (ContainerNode)children[i];
            if (i > 0)
            {
                builder.Append(' ');
            }

            builder.Append(child.GetPath());
        }

        if (!IsLeaf())
        {
            builder.Append(')');
        }

        return builder.ToString();
    }
}
