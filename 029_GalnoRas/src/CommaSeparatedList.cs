/*
 * CommaSeparatedList is a list of StyleName names that refuses null in every member that adds,
 * finds, replaces or removes an item. It prints itself as the names joined by one separator string
 * from StringTable. Parse rebuilds such a list from parsed component values by cutting at comma
 * tokens. Equality is by reference first, then by count, then by
 * EnumerableExtensions.ContainSameItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CommaSeparatedList : IList<StyleName>, ICollection<StyleName>, IEnumerable<StyleName>, IEnumerable, IEquatable<CommaSeparatedList>
{
    /// <summary>
    /// Holds no nulls, because every member that writes to it checks its argument first.
    /// </summary>
    private readonly List<StyleName> items;

    public CommaSeparatedList()
    {
        items = new List<StyleName>();
    }

    public IEnumerator<StyleName> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(StyleName address)
    {
        if (address == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678504378));
        }

        items.Add(address);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(StyleName address)
    {
        if (address == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678504375));
        }

        return items.Contains(address);
    }

    /// <summary>
    /// CopyTo, RemoveAt and the indexer getter add no checks of their own, so List&lt;T&gt; raises
    /// its own exceptions for bad indexes or arrays.
    /// </summary>
    public void CopyTo(StyleName[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(StyleName address)
    {
        if (address == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678504332));
        }

        return items.Remove(address);
    }

    public int Count
    {
        get { return items.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public int IndexOf(StyleName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678504345));
        }

        return items.IndexOf(value);
    }

    public void Insert(int index, StyleName address)
    {
        if (address == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678504342));
        }

        items.Insert(index, address);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public StyleName this[int index]
    {
        get { return items[index]; }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Lookup(678504419));
            }

            items[index] = value;
        }
    }

    public override string ToString()
    {
        // An empty list returns string.Empty without renting a builder from the pool.
        if (items.Count == 0)
        {
            return string.Empty;
        }

        var sb = StringBuilderPool.RentBuilder();
        // Every item except the last is followed by the separator, so no separator trails. Three
        // items a, b and c give a, separator, b, separator, c.
        for (var i = 0; i < items.Count - 1; i++)
        {
            var item = items[i];
            sb.Append(item.ToString());
            sb.Append(StringTable.Lookup(678439662));
        }

        sb.Append(items[items.Count - 1].ToString());
        // ReturnBuilder gives back the built string and releases the builder to the pool, so sb
        // must not be touched afterwards.
        return StringBuilderPool.ReturnBuilder(sb);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as CommaSeparatedList);
    }

    public bool Equals(CommaSeparatedList other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Static, so null is handled on either side: two nulls are equal by reference, and one null
    /// gives false. A count mismatch returns before any items are compared.
    /// </summary>
    public static bool AreEqual(CommaSeparatedList left, CommaSeparatedList right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }

        if (left.Count != right.Count)
        {
            return false;
        }

        return EnumerableExtensions.ContainSameItems<StyleName>(left, right);
    }

    /// <summary>
    /// An empty input returns null, not an empty list.
    /// </summary>
    public static CommaSeparatedList Parse(List<ComponentValueItem> uniqueList)
    {
        if (EnumerableExtensions.IsEmptySequence<ComponentValueItem>(uniqueList))
        {
            return null;
        }

        var typeList = new CommaSeparatedList();

        var rawValue = StringBuilderPool.RentBuilder();
        for (var i = 0; i < uniqueList.Count; i++)
        {
            var item = uniqueList[i];
            // A whitespace token of value type 0 becomes a single space, however long the original
            // whitespace was.
            if ((byte)item.GetValueType() == 0 &&
                item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.WhitespaceToken)
            {
                rawValue.Append(' ');
            }
            else if ((byte)item.GetValueType() == 0 &&
                     item.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.CommaToken)
            {
                // Trimming drops the spaces around a name. Two commas in a row pass an empty
                // string to StyleName.
                var typeInfo = new StyleName(rawValue.ToString().Trim());
                typeList.Add(typeInfo);
                // The builder is cleared and reused for the next name, so only one builder is
                // rented per call.
                StringBuilderHelpers.Clear(rawValue);
            }
            else
            {
                rawValue.Append(item.ToString());
            }
        }

        // Text after the last comma is added only if it is not blank, so a trailing comma adds no
        // empty name. Either branch returns the builder to the pool exactly once.
        if (!StringBuilderHelpers.IsBlank(rawValue))
        {
            var data = new StyleName(StringBuilderPool.ReturnBuilder(rawValue).Trim());
            typeList.Add(data);
        }
        else
        {
            StringBuilderPool.ReturnBuilder(rawValue);
        }

        return typeList;
    }
}
