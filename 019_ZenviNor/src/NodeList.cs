/*
 * An ordered list of CodedValue items that is itself a CodedValue. Its name is built by joining
 * the item names with single spaces, and the name cannot be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class NodeList : CodedValue, IEnumerable<CodedValue>, IItemList3
{
    private List<CodedValue> m_items;

    public NodeList() : base(2)
    {
        m_items = new List<CodedValue>();
    }

    public NodeList(IList<CodedValue> items) : base(2)
    {
        // Items are copied into a new list, so later changes to the caller's list or array do not
        // affect this one.
        m_items = new List<CodedValue>(items);
    }

    public NodeList(params CodedValue[] items) : base(2)
    {
        m_items = new List<CodedValue>(items);
    }

    /// <summary>
    /// Example: items named "a" and "b" give "a b", and an empty list gives an empty string.
    /// </summary>
    public override string BuildName()
    {
        StringBuilder builder = new StringBuilder();
        if (GetCount() > 0)
        {
            builder.Append(this[0].BuildName());
        }
        for (int i = 1; i < GetCount(); i++)
        {
            builder.Append(' ');
            builder.Append(m_items[i].BuildName());
        }
        return builder.ToString();
    }

    public override void SetName(string value)
    {
        // The name is read-only here: assigning one throws CodedException with code 15.
        throw new CodedException((ushort)15);
    }

    public int GetCount()
    {
        return m_items.Count;
    }

    public CodedValue this[int index]
    {
        get { return m_items[index]; }
    }

    public IEnumerator<CodedValue> GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal void Add(CodedValue item)
    {
        m_items.Add(item);
    }
}
