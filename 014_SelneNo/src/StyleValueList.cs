/*
 * Wraps a style value and keeps a list of string entries. When the base reports the value as
 * numeric, the constructor adds one entry holding its string value; otherwise the list stays
 * empty, so IsEmpty is true and GetCount is 0. The indexer reads entries directly and throws for
 * an index outside the list.
 */
using System.Collections.Generic;

internal sealed class StyleValueList : StyleValueBase
{
    private readonly List<Entry> _entries;

    private StyleValueList(ValueCodeBase value)
        : base(value)
    {
        _entries = new List<Entry>();
        if (IsNumeric())
        {
            _entries.Add(Entry.Create(GetStringValue()));
        }
    }

    internal static StyleValueList Create(ValueCodeBase value)
    {
        return new StyleValueList(value);
    }

    public bool IsEmpty()
    {
        return _entries.Count == 0;
    }

    public int GetCount()
    {
        return _entries.Count;
    }

    public Entry this[int index]
    {
        get
        {
            return _entries[index];
        }
    }

    public sealed class Entry
    {
        private readonly string _value;

        private Entry(string value)
        {
            _value = value;
        }

        internal static Entry Create(string value)
        {
            return new Entry(value);
        }

        internal string GetValue()
        {
            return _value;
        }
    }
}
