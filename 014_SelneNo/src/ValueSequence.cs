/*
 * Sequence of T values stored either as one item or as a list and read one at a time by position
 * through Next, with Convert as the hook that lets subclasses transform each value. The first item
 * added goes into singleItem, and a second one moves both into a new list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ValueSequence<T>
{
    protected int position;
    protected T singleItem;
    protected IList<T> items;
    protected bool started;
    protected string name;
    protected IDynamicObject source;

    public ValueSequence(IDynamicObject source, string name)
    {
        this.name = name;
        this.source = source;
    }

    public ValueSequence(IDynamicObject source, string name, T item)
        : this(source, name)
    {
        Add(item);
    }

    public ValueSequence(IDynamicObject source, string name, IList<T> list)
        : this(source, name)
    {
        this.singleItem = default(T);
        // The caller's list is kept by reference, so later Add calls append to it.
        this.items = list;
    }

    [Obsolete("This constructor is for internal use only and might be phased out soon. Use instead the one with IList<T>.")]
    public ValueSequence(IDynamicObject source, string name, IList list)
        : this(source, name)
    {
        this.singleItem = default(T);
        this.items = new List<T>();

        if (list != null)
        {
            foreach (T item in list)
            {
                this.items.Add(item);
            }
        }
    }

    public void Add(T obj)
    {
        // Null items are skipped, so they are never counted or returned by Next.
        if (obj == null)
        {
            return;
        }

        if (items != null)
        {
            items.Add(obj);
        }
        else if (singleItem == null)
        {
            singleItem = obj;
        }
        else
        {
            items = new List<T>(5);
            items.Add(singleItem);
            singleItem = default(T);
            items.Add(obj);
        }
    }

    public virtual void Reset()
    {
        position = 0;
        // Rewinds so that Next starts from the first item again.
        started = true;
    }

    public bool HasNext()
    {
        return ((singleItem != null) && (position < 1)) || ((items != null) && (position < items.Count));
    }

    public virtual object Next()
    {
        return NextValue();
    }

    protected object NextValue()
    {
        int count = Count();

        if (count == 0)
        {
            throw new TextSource(name);
        }

        // Past the end, a one-item sequence keeps returning that item, while longer ones throw
        // CodecException5; an empty one throws TextSource on every call.
        if (position >= count)
        {
            if (count == 1)
            {
                return Convert(singleItem != null ? singleItem : items[0]);
            }

            throw new CodecException5(name);
        }

        if (singleItem != null)
        {
            position++;
            return Convert(singleItem);
        }

        return Convert(items[position++]);
    }

    protected virtual object Convert(T item)
    {
        return item;
    }

    public int Count()
    {
        if (singleItem != null)
        {
            return 1;
        }
        if (items != null)
        {
            return items.Count;
        }

        return 0;
    }

    public string GetName()
    {
        return name;
    }
}
