/*
 * Holds CSS values keyed by the string that each item's __na60ff284fef509432f92c4cd().fym() gives.
 * Null items are rejected on both insert and replace. It adds first and last access, a lookup that
 * returns null when the key is missing, an equality-based membership test, string serialization
 * and cloning.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

internal sealed partial class NamedItemCollection : System.Collections.ObjectModel.KeyedCollection<string, ICssValue>, System.IEquatable<NamedItemCollection>, ITextSerializer, ICloneable
{
    internal NamedItemCollection()
    {
    }

    internal NamedItemCollection(ICssValue item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.Lookup(678465696));
        Add(item);
    }

    /// <summary>
    /// Adds the source's items in order; Clone relies on this.
    /// </summary>
    internal NamedItemCollection(NamedItemCollection other)
    {
        if (other == null)
            throw new ArgumentNullException(StringTable.Lookup(678465725));
        foreach (ICssValue item in other)
        {
            if (item != null)
                Add(item);
        }

    }

    /// <summary>
    /// KeyedCollection throws ArgumentException when a second item yields a key already present.
    /// </summary>
    protected override string GetKeyForItem(ICssValue item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.Lookup(678465674));

        return item.__na60ff284fef509432f92c4cd().fym();
    }

    protected override void InsertItem(int index, ICssValue item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.Lookup(678465671));

        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, ICssValue item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.Lookup(678465692));
        base.SetItem(index, item);
    }


    public bool IsEmpty()
    {
        return Count == 0;
    }

    public ICssValue First()
    {
        if (IsEmpty()) throw new InvalidOperationException(StringTable.Lookup(678465769));
        return this[0];
    }

    public ICssValue Last()
    {
        if (IsEmpty())
            throw new InvalidOperationException(StringTable.Lookup(678465577));
        return this[Count - 1];
    }

    /// <summary>
    /// Returns null for a missing key instead of letting the indexer throw KeyNotFoundException.
    /// </summary>
    public ICssValue Find(string key)
    {
        if (!Contains(key))
            return null;
        return this[key];
    }

    /// <summary>
    /// A linear scan by Equals, unlike Contains, which looks up by key.
    /// </summary>
    public bool ContainsItem(ICssValue item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable.Lookup(678465642));

        foreach (ICssValue existing in this)
        {
            if (existing.Equals(item))
                return true;
        }
        return false;
    }

    public string Serialize(LayoutState state)
    {
        // Writes through the writer overload into a StringBuilder, then returns the collected
        // text.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        using (TextWriter writer = new StringWriter(builder))
        {
            Serialize(state, writer);
        }
        return builder.ToString();
    }

    public NamedItemCollection Clone()
    {
        return new NamedItemCollection(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
