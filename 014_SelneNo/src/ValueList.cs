/*
 * Holds an ordered list of value codes that acts as a single value. It serializes by joining each
 * item's own serialization with single spaces. Items can be read by index, enumerated or appended
 * with AddItem. Deserialize always throws StatusException with code 15. Every constructor passes 2
 * to the base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ValueList : ValueCodeBase, IEnumerable<ValueCodeBase>, IEnumerable, IIndexedCollection
{
    private List<ValueCodeBase> items;

    public ValueList() : base(2)
    {
        this.items = new List<ValueCodeBase>();
    }

    public ValueList(IList<ValueCodeBase> values) : base(2)
    {
        // The incoming list is copied, so later changes to the caller's list do not reach this
        // ValueList.
        this.items = new List<ValueCodeBase>(values);
    }

    public ValueList(params ValueCodeBase[] values) : base(2)
    {
        this.items = new List<ValueCodeBase>(values);
    }

    public override string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The first item is written without a separator and the loop from index 1 prefixes each
        // later item with a space. So items a, b and c give "a b c", and an empty list gives an
        // empty string.
        if (this.Count() > 0)
        {
            stringBuilder.Append(this[0].Serialize());
        }

        for (int i = 1; i < this.Count(); i++)
        {
            stringBuilder.Append(' ');
            stringBuilder.Append(this.items[i].Serialize());
        }

        return stringBuilder.ToString();
    }

    public override void Deserialize(string text)
    {
        throw new StatusException(15);
    }

    public int Count()
    {
        return this.items.Count;
    }

    public ValueCodeBase this[int index]
    {
        get
        {
            // An index outside 0 to Count() - 1 throws ArgumentOutOfRangeException from the
            // underlying List.
            return this.items[index];
        }
    }

    public IEnumerator<ValueCodeBase> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    internal void AddItem(ValueCodeBase item)
    {
        this.items.Add(item);
    }
}
