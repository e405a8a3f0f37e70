/*
 * Keeps an ordered list of IMixedVisitor items behind IList and IItemCollection, with two visitor
 * hooks. Reading through Accept(IEntityVisitor2) clears the list and lets the visitor refill it.
 * CreateItem hands out new LabelledReference items. Accept(IVisitor5) registers the collection,
 * then passes the same visitor to each item in list order.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class CadItemCollection : IItemCollection, IList<IMixedVisitor>
{
    private readonly List<IMixedVisitor> list;

    internal CadItemCollection()
    {
        this.list = new List<IMixedVisitor>();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEmpty()
    {
        // Count is never negative, so this is true only when the list holds no items.
        return this.Count <= 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string[] GetDistinctNames()
    {
        string[] s;
        // Names keep their first-seen order: items named A, B, A give [A, B]. List.Contains makes
        // this quadratic in the item count.
        if (this.Count > 0)
        {
            List<string> tempList = new List<string>();
            foreach (var item in this.list)
            {
                if (tempList.Contains(item.GetName()))
                    continue;
                tempList.Add(item.GetName());
            }

            s = tempList.ToArray();
            
        }
        else
        {
            // An empty collection yields an empty array, never null.
            s = new string[0];
        }
        return s;
    }

    public int Count
    {
        get { return this.list.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public IMixedVisitor this[int index]
    {
        get { return this.list[index]; }
        set { this.list[index] = value; }
    }

    public void Accept(IEntityVisitor2 visitor)
    {
        // Clearing first makes a read replace the earlier contents instead of appending to them.
        this.list.Clear();
        visitor.ReadChildren((IItemCollection)this);
    }

    public IMixedVisitor CreateItem()
    {
        return new LabelledReference();
    }

    public void Accept(IVisitor5 visitor)
    {
        // The collection itself reaches the visitor before any of its items.
        visitor.Add((IItemCollection)this);
        foreach (IMixedVisitor item in this.list)
        {
            item.Accept(visitor);
        }
    }

    public IEnumerator<IMixedVisitor> GetEnumerator()
    {
        return this.list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(IMixedVisitor item)
    {
        this.list.Add(item);
    }

    public void Clear()
    {
        this.list.Clear();
    }

    public bool Contains(IMixedVisitor item)
    {
        return this.list.Contains(item);
    }

    public void CopyTo(IMixedVisitor[] array, int arrayIndex)
    {
        this.list.CopyTo(array, arrayIndex);
    }

    public bool Remove(IMixedVisitor item)
    {
        return this.list.Remove(item);
    }

    public int IndexOf(IMixedVisitor item)
    {
        return this.list.IndexOf(item);
    }

    public void Insert(int index, IMixedVisitor item)
    {
        this.list.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        this.list.RemoveAt(index);
    }
}
