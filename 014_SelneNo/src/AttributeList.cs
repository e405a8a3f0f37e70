/*
 * Keeps an ordered list of name/value pairs for a node, where names are unique and compared
 * without regard to case. Every lookup goes through IndexOf, which scans the list in order. Set
 * therefore updates an existing pair in place and appends a new one otherwise, while the indexer's
 * getter throws when the name is absent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Aspose.Rendering;

[Configuration(FormatKind.Explicit)]
internal sealed class AttributeList : IEnumerable<NameValuePair>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never), Serialized]
    readonly GarmenixNode owner;

    [Serialized]
    readonly List<NameValuePair> attributes;

    [DefaultConstructor]
    AttributeList()
        : base()
    {
    }

    public AttributeList(GarmenixNode owner)
        : base()
    {
        this.owner = owner;
        this.attributes = new List<NameValuePair>();
    }

    public bool Contains(string key)
    {
        return IndexOf(key) != -1;
    }

    public void Set(string key, string value)
    {
        int attributeIndex = IndexOf(key);
        if (attributeIndex == -1)
        {
            NameValuePair attribute = new NameValuePair(key, value);
            attributes.Add(attribute);
            return;
        }

        // The stored name keeps its first spelling: Set("Width", "1") followed by Set("width",
        // "2") leaves one pair, named Width, with value 2.
        attributes[attributeIndex].SetValue(value);
    }

    public string this[string key]
    {
        get
        {
            int attributeIndex = IndexOf(key);
            if (attributeIndex == -1)
            {
                // Unlike Set, reading a missing key does not add it; it throws ArgumentException
                // with the key as its message.
                throw new ArgumentException(key);
            }

            return attributes[attributeIndex].GetValue();
        }

        set
        {
            Set(key, value);
        }
    }

    public void Remove(string key)
    {
        int attributeIndex = IndexOf(key);
        // Removing a key that is not present does nothing.
        if (attributeIndex != -1)
        {
            attributes.RemoveAt(attributeIndex);
        }
    }

    public int GetCount()
    {
        return attributes.Count;
    }

    public IEnumerator<NameValuePair> GetEnumerator()
    {
        return attributes.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    int IndexOf(string key)
    {
        for (int attributeCount = this.GetCount(), index = 0; index < attributeCount; ++index)
        {
            NameValuePair attribute = attributes[index];
            // The match is ordinal and case-insensitive, and a null key matches nothing, so
            // IndexOf returns -1 for it.
            if (attribute.GetName().Equals(key, StringComparison.OrdinalIgnoreCase))
            {
                return index;
            }
        }

        return -1;
    }
}
