/*
 * Abstract IDynamicAccessor that treats items as IDataTable rows. Subclasses supply the primitives
 * for creating, unwrapping, binding and positioning items. The base class builds deep copies,
 * merging and unwrapping on top of those primitives. CloneTree walks rows depth-first through
 * Unwrap, SetOffset, Bind and SetField, while Combine and Evaluate collapse "empty" wrapper tables
 * that hold a single row. GetIdentity hands out sequential integers from a lazily created map that
 * persists for the accessor's lifetime.
 */
using System;
using System.Collections;

internal abstract class Converter4 : IDynamicAccessor
{
    /// <summary>
    /// Created on the first GetIdentity call; it maps each item, by Hashtable key equality, to the
    /// boxed int it was given.
    /// </summary>
    protected IDictionary identityMap;

    public abstract object Unwrap(object source);

    public abstract object GetValue(IIdentityProperties properties);

    public abstract void Link(object target, IIdentityProperties first, IIdentityProperties second);

    public abstract int GetRank(object item);

    public abstract int GetSize(object item);

    public abstract IIdentityProperties GetKind(object item);

    public abstract IIdentityProperties CreateItem(int id, string name);

    public abstract IIdentityProperties CreateItem(IIdentityProperties properties);

    public abstract object GetOwner(object item);

    public abstract void Bind(object item, object owner);

    public abstract int GetOffset(object item);

    public abstract void SetOffset(object item, int offset);

    public abstract void Splice(object item, int start, int count, object replacement);

    /// <summary>
    /// The first identity issued is 1, and the counter rises by one only when an unseen item is
    /// registered.
    /// </summary>
    protected int nextIdentity = 1;

    protected Converter4()
    {
    }

    public virtual object Acquire()
    {
        return GetValue(null);
    }

    public virtual object Resolve(IItemSet items, IIdentityProperties first, IIdentityProperties second, ReferenceResolutionException error)
    {
        return new RangeReference(items, first, second, error);
    }

    /// <summary>
    /// Item must be an IDataTable; another type throws InvalidCastException, and null throws on the
    /// IsEmpty call.
    /// </summary>
    public virtual bool IsMatch(object item)
    {
        return ((IDataTable)item).IsEmpty();
    }

    public virtual object Convert(object item)
    {
        return CloneTree(item, null);
    }

    /// <summary>
    /// Null source yields null, so null children come back null and SetField drops them. For
    /// example, three rows with the middle one null produce a copy with two children, and the
    /// offsets and indexes shift accordingly.
    /// </summary>
    public virtual object CloneTree(object source, object owner)
    {
        if (source == null)
        {
            return null;
        }

        object copy = Unwrap(source);
        SetOffset(copy, GetOffset(source));
        Bind(copy, owner);

        // The child count is read once, before the loop starts.
        for (int count = GetDepth(source), i = 0; i < count; i++)
        {
            object child = GetSlot(source, i);
            object childCopy = CloneTree(child, copy);
            SetField(copy, childCopy);
        }

        return copy;
    }

    public virtual void SetField(object target, object value)
    {
        if (target != null && value != null)
        {
            ((IDataTable)target).Append((IDataTable)value);
        }
    }

    /// <summary>
    /// A null second returns first unchanged. Otherwise first must be non-null. An empty left
    /// holding exactly one row is replaced by that row, so right is appended inside it; an empty
    /// left with zero rows receives right itself; two or more rows throw ArgumentException.
    /// </summary>
    public virtual object Combine(object first, object second)
    {
        IDataTable left = (IDataTable)first;
        IDataTable right = (IDataTable)second;

        if (second == null)
        {
            return first;
        }

        if (left.IsEmpty())
        {
            int count = left.GetCount();
            if (count == 1)
            {
                left = left.GetRow(0);
            }
            else if (count > 1)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923328661));
            }
        }

        left.Append(right);
        return left;
    }

    /// <summary>
    /// Unwraps empty tables: zero rows become null, and one row becomes that row, detached from its
    /// parent with capacity set to -1. Non-empty tables, empty tables with several rows, and null
    /// pass through unchanged.
    /// </summary>
    public virtual object Evaluate(object item)
    {
        IDataTable table = (IDataTable)item;
        if (table != null)
        {
            if (table.IsEmpty())
            {
                if (table.GetCount() == 0)
                {
                    table = null;
                }
                else if (table.GetCount() == 1)
                {
                    table = table.GetRow(0);
                    table.SetParent(null);
                    table.SetCapacity(-1);
                }
            }
        }

        return table;
    }

    public virtual object Combine(IIdentityProperties properties, object value)
    {
        return Combine(GetValue(properties), value);
    }

    /// <summary>
    /// The properties parameter is replaced by CreateItem's result before SetId runs, so the id
    /// lands on that returned object. The cast throws InvalidCastException if GetValue returns
    /// something other than an IDataTable.
    /// </summary>
    public virtual object GetValue(int id, IIdentityProperties properties)
    {
        properties = CreateItem(properties);
        properties.SetId(id);
        return (IDataTable)GetValue(properties);
    }

    public virtual object GetValue(int id, IIdentityProperties properties, string name)
    {
        properties = CreateItem(properties);
        properties.SetId(id);
        properties.SetName(name);
        return (IDataTable)GetValue(properties);
    }

    public virtual object GetValue(int id, string name)
    {
        IIdentityProperties properties = CreateItem(id, name);
        return (IDataTable)GetValue(properties);
    }

    /// <summary>
    /// The base accessor reports zero length, and SetLength and SetName below always throw
    /// NotImplementedException.
    /// </summary>
    public virtual int GetLength(object item)
    {
        return 0;
    }

    public virtual void SetLength(object item, int length)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923328727));
    }

    public virtual string GetName(object item)
    {
        return ((IDataTable)item).GetLabel();
    }

    public virtual void SetName(object item, string name)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923328727));
    }

    public virtual object GetSlot(object item, int index)
    {
        return ((IDataTable)item).GetRow(index);
    }

    public virtual void SetSlot(object item, int index, object value)
    {
        ((IDataTable)item).SetRow(index, (IDataTable)value);
    }

    public virtual object GetElement(object item, int index)
    {
        return ((IDataTable)item).GetValue(index);
    }

    /// <summary>
    /// The row count is what CloneTree uses as the number of children.
    /// </summary>
    public virtual int GetDepth(object item)
    {
        return ((IDataTable)item).GetCount();
    }

    /// <summary>
    /// Identities are stable per item: A gets 1, B gets 2, and asking for A again returns 1 without
    /// advancing the counter.
    /// </summary>
    public int GetIdentity(object item)
    {
        if (identityMap == null)
        {
            identityMap = new Hashtable();
        }

        object existing = identityMap[item];
        if (existing != null)
        {
            return (int)existing;
        }

        int identity = nextIdentity;
        identityMap[item] = identity;
        nextIdentity++;
        return identity;
    }
}
