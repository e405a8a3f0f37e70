/*
 * Keeps an ordered list of child elements and serves as its own enumerator, so GetEnumerator
 * resets one shared cursor and returns this instance. Two enumerations of the same list at once
 * therefore move the same cursor. GetItems flattens each child's items in child order.
 */
using System.Collections;
using System.Collections.Generic;

internal abstract class TreeNodeList : PlacedElement, IEnumerable, IEnumerator
{
    private readonly List<PlacedElement> children = new List<PlacedElement>();

    private int position = -1;

    public virtual int GetCount()
    {
        return children.Count;
    }

    public virtual PlacedElement GetChild(int index)
    {
        return children[index];
    }

    public virtual PlacedElement AddChild(PlacedElement child)
    {
        children.Add(child);
        return child;
    }

    public virtual void RemoveChild(PlacedElement child)
    {
        children.Remove(child);
    }

    public virtual PlacedElement InsertChild(int index, PlacedElement child)
    {
        children.Insert(index, child);
        return child;
    }

    public virtual void RemoveChildAt(int index)
    {
        children.RemoveAt(index);
    }

    public virtual void ClearChildren()
    {
        children.Clear();
    }

    public IEnumerator GetEnumerator()
    {
        Reset();
        return this;
    }

    public bool MoveNext()
    {
        position++;
        if (position >= children.Count)
        {
            // Reaching the end rewinds the cursor, so the next foreach starts from the first
            // child.
            Reset();
            return false;
        }
        return true;
    }

    public void Reset()
    {
        position = -1;
    }

    /// <summary>
    /// Reading before MoveNext, or after it returned false, indexes at -1 and throws from the list.
    /// </summary>
    public object Current => children[position];

    public override NodeBase5[] GetItems()
    {
        List<NodeBase5> list = new List<NodeBase5>();
        foreach (PlacedElement item in this)
        {
            NodeBase5[] items = item.GetItems();
            list.AddRange(items);
        }
        return list.ToArray();
    }
}
