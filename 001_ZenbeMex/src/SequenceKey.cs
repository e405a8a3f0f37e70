/*
 * A value key over a KeyElement array. Two keys are equal when the base comparison matches and the
 * arrays hold equal elements in the same order. The hash folds the elements into a rolling value
 * and combines it with the kind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

internal sealed class SequenceKey : EquatableBase, IEquatable<SequenceKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly KeyElement[] items;

    public SequenceKey(KeyElement[] items)
        : this(items, ValueFlags.None)
    {
    }

    public SequenceKey(KeyElement[] items, ValueFlags flags)
        : base(ValueKind2.Sequence, flags)
    {
        // The array is stored without copying, so a caller who changes it afterwards also changes
        // this key's equality and hash.
        this.items = items ?? throw new ArgumentNullException(StringTable.GetString(1246196771));
    }

    public KeyElement[] GetItems()
    {
        return items;
    }

    public override bool Equals(EquatableBase other)
    {
        SequenceKey key = other as SequenceKey;
        return key != null && Equals(key);
    }

    public bool Equals(SequenceKey other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return base.Equals((EquatableBase)other)
            && Enumerable.SequenceEqual<KeyElement>((IEnumerable<KeyElement>)GetItems(), (IEnumerable<KeyElement>)other.GetItems());
    }

    public override bool Equals(object obj)
    {
        SequenceKey key = obj as SequenceKey;
        return key != null && Equals(key);
    }

    public override int GetHashCode()
    {
        // Rolling hash starting at 17: for one element a it is 17 * 31 + hash(a), with overflow
        // allowed by unchecked. Flags stay out of the hash, so keys that are equal still hash the
        // same.
        int itemsHash = 17;
        foreach (KeyElement item in GetItems())
        {
            itemsHash = unchecked(itemsHash * 31 + EqualityComparer<KeyElement>.Default.GetHashCode(item));
        }
        return HashHelper.Combine<ValueKind2, int>(GetKind(), itemsHash);
    }
}
