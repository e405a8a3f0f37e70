/*
 * Marks the single-value category, which yields exactly one range.
 */
using System.Collections.Generic;

internal sealed class SingleValueSet : EqualityHelper
{
    public override ItemKind4 GetCategory()
    {
        return ItemKind4.SingleValue;
    }

    public override IEnumerable<IndexRange2> GetRanges()
    {
        yield return OmittedSegment.GetInstance();
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other))
            return true;
        // The type has no state, so every SingleValueSet counts as equal; null fails the is test.
        return other is SingleValueSet;
    }
}
