/*
 * Holds a named sequence and hands out its items one at a time through a position cursor. A lone
 * item is kept in single, and a second item moves both into a list, so Count, HasRemaining and
 * NextItem check single before the list. Reset moves the cursor back to the start, and subclasses
 * can override Convert to change what each read returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class SequenceReader<T>
{
    protected int position;
    protected T single;
    protected IList<T> items;
    protected bool rewound;
    protected string name;
    protected IObjectAccessor accessor;

    public SequenceReader(IObjectAccessor accessor, string name)
    {
        this.name = name;
        this.accessor = accessor;
    }

    public SequenceReader(IObjectAccessor accessor, string name, T item) : this(accessor, name)
    {
        Add(item);
    }

    public SequenceReader(IObjectAccessor accessor, string name, IList<T> items) : this(accessor, name)
    {
        single = default(T);
        // The caller's list is stored by reference, so later Add calls append to it; a null list
        // leaves the reader empty.
        this.items = items;
    }

    [Obsolete("This constructor is for internal use only and might be phased out soon. Use instead the one with IList<T>.")]
    public SequenceReader(IObjectAccessor accessor, string name, IList items) : this(accessor, name)
    {
        single = default(T);
        this.items = new List<T>();
        // A null list gives an empty List<T>, so Count is 0; each element is cast to T as it is
        // copied.
        if (items != null)
        {
            foreach (T item in items)
            {
                this.items.Add(item);
            }
        }
    }

    /// <summary>
    /// Null items are dropped. The first item goes into single; a second creates a list with
    /// capacity 5 that holds both items, and single is cleared.
    /// </summary>
    public void Add(T item)
    {
        if (item == null)
        {
            return;
        }

        if (items != null)
        {
            items.Add(item);
            return;
        }

        if (single == null)
        {
            single = item;
            return;
        }

        items = new List<T>(5);
        items.Add(single);
        single = default(T);
        items.Add(item);
    }

    public virtual void Reset()
    {
        position = 0;
        rewound = true;
    }

    /// <summary>
    /// With a lone item this is true only while position is 0; list-backed readers compare position
    /// with the list count.
    /// </summary>
    public bool HasRemaining()
    {
        if (single != null && position < 1)
        {
            return true;
        }

        if (items == null)
        {
            return false;
        }

        return position < items.Count;
    }

    public virtual object ReadNext()
    {
        return NextItem();
    }

    /// <summary>
    /// An empty sequence throws EmptySequenceException. Past the end, a count of one returns
    /// the converted sole item again, while longer sequences throw ResourceException.
    /// </summary>
    protected object NextItem()
    {
        int count = Count();
        if (count == 0)
        {
            throw new EmptySequenceException(name);
        }

        if (position >= count)
        {
            if (count == 1)
            {
                return Convert(single != null ? single : items[0]);
            }

            throw new ResourceException(name);
        }

        if (single != null)
        {
            position++;
            return Convert(single);
        }

        return Convert(items[position++]);
    }

    protected virtual object Convert(T item)
    {
        return item;
    }

    public int Count()
    {
        if (single != null)
        {
            return 1;
        }

        if (items == null)
        {
            return 0;
        }

        return items.Count;
    }

    public string GetName()
    {
        return name;
    }
}
