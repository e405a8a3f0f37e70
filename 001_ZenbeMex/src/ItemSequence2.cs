/*
 * A key that holds an array of sequence items; two keys are equal when their base key fields match
 * and their items match element by element.
 */
using System;
using System.Diagnostics;
using System.Linq;

internal sealed class ItemSequence2 : KeyBase, IEquatable<ItemSequence2>
{
    /// <summary>
    /// Uses tag 0 when no tag is given.
    /// </summary>
    public ItemSequence2(SequenceItem[] items) : this(items, 0)
    {
    }

    public ItemSequence2(SequenceItem[] items, ChunkTag tag) : base(KeyKind.Pseq, tag)
    {
        // A null array is rejected, so GetItems and the equality methods never see null.
        this.items = items ?? throw new ArgumentNullException(StringTable2.Lookup(-2077860234));
    }

    public SequenceItem[] GetItems()
    {
        return items;
    }

    public override bool Equals(KeyBase other)
    {
        ItemSequence2 sequence = other as ItemSequence2;
        return sequence != null && Equals(sequence);
    }

    public bool Equals(ItemSequence2 other)
    {
        if (other == null)
            return false;

        if (this == other)
            return true;

        // SequenceEqual compares items in order, so two instances holding different arrays with
        // equal items in the same order are equal.
        return base.Equals(other) &&
            GetItems().SequenceEqual(other.GetItems());
    }

    public override bool Equals(object obj)
    {
        ItemSequence2 sequence = obj as ItemSequence2;
        return sequence != null && Equals(sequence);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.Combine(GetKey(), GetItems());
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SequenceItem[] items;
}
