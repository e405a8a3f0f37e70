/*
 * Holds an ordered list of child nodes and keeps each child's parent, and the index passed to
 * SetCapacity, in step as children are appended, replaced, removed or spliced. A node whose
 * IsEmpty returns true acts as a bare list, so appending or splicing it in moves its children
 * rather than the node itself. Each mutation ends by assigning parent and index, either directly
 * or through ReindexFrom, which rewrites them from an offset to the end. The list is created
 * lazily, so a null list counts as zero children. Serialize walks the tree recursively into a
 * parenthesized text form.
 */
using System;
using System.Collections;
using System.Text;

internal abstract class ContainerNode3 : IDataTable
{
    protected IList children;

    public abstract override string ToString();

    public abstract IDataTable Transpose();

    public abstract int GetDepth();

    public abstract int GetIndex();

    public abstract void RemoveAt(int value);

    public abstract int GetStopIndex();

    public abstract void Resize(int value);

    public abstract string GetLabel();

    public virtual int GetCount()
    {
        if (children == null)
        {
            return 0;
        }
        return children.Count;
    }

    public virtual bool IsEmpty()
    {
        return false;
    }

    public virtual int GetLine()
    {
        return 0;
    }

    public virtual int GetColumnCount()
    {
        return 0;
    }

    /// <summary>
    /// Returns null rather than throwing when there is no list or the index is at or past the end.
    /// </summary>
    public virtual IDataTable GetRow(int index)
    {
        if (children == null || index >= children.Count)
        {
            return null;
        }
        return (ContainerNode3)children[index];
    }

    public IList GetChildList()
    {
        return children;
    }

    public virtual void Append(IDataTable child)
    {
        if (child == null)
        {
            return;
        }
        ContainerNode3 node = (ContainerNode3)child;
        // A list-like node is not added itself; its children are moved over one by one, each
        // getting this node as parent and its new index.
        if (node.IsEmpty())
        {
            // Appending a list-like node that shares this node's own list is refused.
            if (children != null && children == node.children)
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923328939));
            }
            if (node.children != null)
            {
                if (children != null)
                {
                    for (int count = node.children.Count, i = 0; i < count; i++)
                    {
                        IDataTable item = (IDataTable)node.GetChildList()[i];
                        children.Add(item);
                        item.SetParent(this);
                        item.SetCapacity(children.Count - 1);
                    }
                    return;
                }
                // With no list of its own, this node adopts the incoming list as is, and Clear
                // then sets parent and index for every entry from 0.
                children = node.children;
                Clear();
                return;
            }
        }
        else
        {
            if (children == null)
            {
                children = CreateChildList();
            }
            children.Add(child);
            node.SetParent(this);
            node.SetCapacity(children.Count - 1);
        }
    }

    public void AddChildren(IList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            IDataTable item = (IDataTable)list[i];
            Append(item);
        }
    }

    public virtual void SetChild(int index, IDataTable child)
    {
        if (child == null)
        {
            return;
        }
        // Unlike Append, SetChild rejects a list-like node because it cannot occupy a single slot.
        if (child.IsEmpty())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923328965));
        }
        if (children == null)
        {
            children = CreateChildList();
        }
        children[index] = child;
        child.SetParent(this);
        child.SetCapacity(index);
    }

    /// <summary>
    /// Removes and returns the child at index; later children shift down one and are renumbered
    /// from index.
    /// </summary>
    public virtual object GetValue(int index)
    {
        if (children == null)
        {
            return null;
        }
        ContainerNode3 removed = (ContainerNode3)children[index];
        children.RemoveAt(index);
        ReindexFrom(index);
        return removed;
    }

    public virtual void SetValue(int start, int stop, object value)
    {
        if (children == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923328540));
        }
        // Replaces the inclusive range start..stop with the new node, or with its children if it
        // is list-like. With A,B,C,D, start 1, stop 2 and one new node X: replacedCount is 2,
        // newCount is 1 and delta is 1, so X goes to index 1, index 2 is removed once, and the
        // result A,X,D is renumbered from 1.
        int replacedCount = stop - start + 1;
        ContainerNode3 newTree = (ContainerNode3)value;
        IList newChildren;
        if (newTree.IsEmpty())
        {
            newChildren = newTree.GetChildList();
        }
        else
        {
            newChildren = new ArrayList(1);
            newChildren.Add(newTree);
        }
        int newCount = newChildren.Count;
        int delta = replacedCount - newCount;
        if (delta == 0)
        {
            int position = 0;
            for (int i = start; i <= stop; i++)
            {
                ContainerNode3 child = (ContainerNode3)newChildren[position];
                children[i] = child;
                child.SetParent(this);
                child.SetCapacity(i);
                position++;
            }
            return;
        }
        if (delta > 0)
        {
            for (int i = 0; i < newCount; i++)
            {
                children[start + i] = newChildren[i];
            }
            int firstToRemove = start + newCount;
            // Each removal uses firstToRemove because every RemoveAt shifts the next child to be
            // removed into that slot.
            for (int i = firstToRemove; i <= stop; i++)
            {
                children.RemoveAt(firstToRemove);
            }
            ReindexFrom(start);
            return;
        }
        // When there are more new children than slots, the range is overwritten and the rest are
        // inserted after it. With A,B,C,D, start and stop both 1, and new children X,Y, the result
        // is A,X,Y,C,D.
        int j = 0;
        for (; j < replacedCount; j++)
        {
            children[start + j] = newChildren[j];
        }
        for (; j < newCount; j++)
        {
            children.Insert(start + j, newChildren[j]);
        }
        ReindexFrom(start);
    }

    protected internal virtual IList CreateChildList()
    {
        return new ArrayList();
    }

    public virtual void Clear()
    {
        ReindexFrom(0);
    }

    public virtual void ReindexFrom(int offset)
    {
        for (int count = GetCount(), i = offset; i < count; i++)
        {
            IDataTable child = GetRow(i);
            child.SetCapacity(i);
            child.SetParent(this);
        }
    }

    public virtual void Detach()
    {
        DetachFrom(null, -1);
    }

    /// <summary>
    /// Checks that parent and index match what this node has recorded, then repeats the check on
    /// each child, passing this node and the child's position.
    /// </summary>
    public virtual void DetachFrom(IDataTable parent, int index)
    {
        if ((object)parent != GetParent())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923328567) + parent?.ToString() + ResourceStrings2.GetString(-923328588) + GetParent()?.ToString());
        }
        if (index != GetCapacity())
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923328634) + index.ToString() + ResourceStrings2.GetString(-923328588) + GetCapacity().ToString());
        }
        for (int count = GetCount(), i = 0; i < count; i++)
        {
            ((ChainLink)GetRow(i)).DetachFrom(this, i);
        }
    }

    public virtual int GetCapacity()
    {
        return 0;
    }

    public virtual void SetCapacity(int value)
    {
    }

    public virtual IDataTable GetParent()
    {
        return null;
    }

    public virtual void SetParent(IDataTable parent)
    {
    }

    /// <summary>
    /// A node with no children prints ToString alone, and a node with children prints (label child
    /// child). A list-like node prints its children space-separated with no parentheses, so node a
    /// with children b and c gives (a b c).
    /// </summary>
    public virtual string Serialize()
    {
        if (children == null || children.Count == 0)
        {
            return ToString();
        }
        StringBuilder builder = new StringBuilder();
        if (!IsEmpty())
        {
            builder.Append('(');
            builder.Append(ToString());
            builder.Append(' ');
        }
        for (int i = 0; children != null && i < children.Count; i++)
        {
            ContainerNode3 child = (ContainerNode3)children[i];
            if (i > 0)
            {
                builder.Append(' ');
            }
            builder.Append(child.Serialize());
        }
        if (!IsEmpty())
        {
            builder.Append(')');
        }
        return builder.ToString();
    }
}
