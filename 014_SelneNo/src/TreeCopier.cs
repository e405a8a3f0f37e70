/*
 * Base for building and copying trees of IVariantArray nodes; cloning, node creation, depth and
 * parent handling are left abstract. CopyTree recurses through GetRank and Slice. AttachChild and
 * Release unwrap an empty root that holds a single element. GetSize hands out a stable number per
 * node using idMap and nextId.
 */
using System;
using System.Collections;

internal abstract class TreeCopier : IDynamicObject
{
    /// <summary>
    /// Created on first use by GetSize; maps each node to the number it was first given.
    /// </summary>
    protected IDictionary idMap;
    public abstract object Clone(object node);
    public abstract object AddNode(IRegion region);
    public abstract void Assign(object node, IRegion start, IRegion stop);
    public abstract int GetOffset(object node);
    public abstract int GetIndex(object node);
    public abstract IRegion GetType(object node);
    public abstract IRegion CreateRef(int tag, string name);
    public abstract IRegion CreateRef(IRegion region);
    public abstract object Peek(object node);
    public abstract void Push(object node, object parent);
    public abstract int GetDepth(object node);
    public abstract void SetDepth(object node, int depth);
    public abstract void SetItem(object node, int start, int stop, object value);
    /// <summary>
    /// First number GetSize hands out, so numbering starts at 1.
    /// </summary>
    protected int nextId = 1;
    public virtual object GetNew()
    {
        return AddNode((IRegion) null);
    }
    public virtual object Create(IColorSpaceResolver resolver, IRegion start, IRegion stop, ImageLoadException error)
    {
        return new ReferenceRange(resolver, start, stop, error);
    }
    public virtual bool IsNull(object node)
    {
        return ((IVariantArray) node).IsEmpty();
    }
    public virtual object GetCopy(object node)
    {
        return CopyTree(node, null);
    }
    /// <summary>
    /// Copies depth-first. The node is cloned, given the original's depth and pushed under parent;
    /// then each child from Slice is copied and added with Set. A null node yields null, and Set
    /// ignores a null child copy.
    /// </summary>
    public virtual object CopyTree(object node, object parent)
    {
        if (node == null)
        {
            return null;
        }

        object copy = Clone(node);
        SetDepth(copy, GetDepth(node));
        Push(copy, parent);
        int count = GetRank(node);
        for (int i = 0; i < count; i++)
        {
            object child = Slice(node, i);
            object childCopy = CopyTree(child, node);
            Set(copy, childCopy);
        }

        return copy;
    }
    public virtual void Set(object node, object child)
    {
        if (node != null && child != null)
        {
            ((IVariantArray) node).Append((IVariantArray) child);
        }
    }
    /// <summary>
    /// A null child returns the node unchanged. An empty root with one element is replaced by that
    /// element before appending, and one with several elements throws ArgumentException. For
    /// example, an empty root holding only A makes the new child go onto A, and A is returned.
    /// </summary>
    public virtual object AttachChild(object node, object child)
    {
        var root = (IVariantArray) node;
        var newChild = (IVariantArray) child;
        if (child == null)
        {
            return node;
        }

        if (root.IsEmpty())
        {
            int count = root.GetLength();
            if (count == 1)
            {
                root = root.Slice(0);
            }
            else if (count > 1)
            {
                throw new ArgumentException(StringTable.GetString(1522929536));
            }
        }

        root.Append(newChild);
        return root;
    }
    /// <summary>
    /// An empty root with no elements becomes null. One with a single element returns that element
    /// after CopyFrom(null) and SetCapacity(-1). Any other root comes back unchanged.
    /// </summary>
    public virtual object Release(object node)
    {
        var root = (IVariantArray) node;
        if (root != null && root.IsEmpty())
        {
            if (root.GetLength() == 0)
            {
                root = null;
            }
            else if (root.GetLength() == 1)
            {
                root = root.Slice(0);
                root.CopyFrom(null);
                root.SetCapacity(-1);
            }
        }

        return root;
    }
    public virtual object AttachChild(IRegion region, object child)
    {
        return AttachChild(AddNode(region), child);
    }
    /// <summary>
    /// These overloads pass the region through CreateRef and set the tag or name on the region it
    /// returns, not on the one passed in.
    /// </summary>
    public virtual object AddNode(int tag, IRegion region)
    {
        region = CreateRef(region);
        region.SetTag(tag);
        return (IVariantArray) AddNode(region);
    }
    public virtual object AddNode(int tag, IRegion region, string name)
    {
        region = CreateRef(region);
        region.SetTag(tag);
        region.SetName(name);
        return (IVariantArray) AddNode(region);
    }
    public virtual object AddNode(int tag, string name)
    {
        IRegion region = CreateRef(tag, name);
        return (IVariantArray) AddNode(region);
    }
    public virtual int GetLength(object node)
    {
        return 0;
    }
    public virtual void SetLength(object node, int length)
    {
        throw new NotImplementedException(StringTable.GetString(1522929218));
    }
    public virtual string GetLabel(object node)
    {
        return ((IVariantArray) node).GetKey();
    }
    public virtual void SetLabel(object node, string label)
    {
        throw new NotImplementedException(StringTable.GetString(1522929218));
    }
    public virtual object Slice(object node, int index)
    {
        return ((IVariantArray) node).Slice(index);
    }
    public virtual void Insert(object node, int index, object child)
    {
        ((IVariantArray) node).Insert(index, (IVariantArray) child);
    }
    public virtual object GetItem(object node, int index)
    {
        return ((IVariantArray) node).GetItem(index);
    }
    public virtual int GetRank(object node)
    {
        return ((IVariantArray) node).GetLength();
    }
    /// <summary>
    /// A node already in idMap gets its stored number back; otherwise it takes the next one, so new
    /// nodes get 1, 2, 3 in order.
    /// </summary>
    public int GetSize(object node)
    {
        if (idMap == null)
        {
            idMap = new Hashtable();
        }

        object existing = idMap[node];
        if (existing != null)
        {
            return (int) existing;
        }

        int id = nextId;
        idMap[node] = id;
        nextId++;
        return id;
    }
}
