/*
 * Wraps a WildcardSelector as a single-range sequence item. The selector's start and end feed the
 * base range, the item's kind is Sequence, and enumerating its ranges yields only the selector.
 */
using System.Collections.Generic;

internal sealed class ItemSequence : EqualityHelper
{
    private WildcardSelector sourceData;

    public ItemSequence(WildcardSelector sourceData) : base(sourceData.GetStart(), sourceData.GetEnd())
    {
        SetSourceData(sourceData);
    }

    public override ItemKind4 ElementKind()
    {
        return ItemKind4.Sequence;
    }

    public WildcardSelector GetSourceData()
    {
        return sourceData;
    }

    private void SetSourceData(WildcardSelector value)
    {
        sourceData = value;
    }

    public override IEnumerable<IndexRange2> EnumerateRanges()
    {
        yield return GetSourceData();
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Any other ItemSequence compares equal, whatever its source data. Null or any other type
        // gives false.
        return other is ItemSequence;
    }
}
