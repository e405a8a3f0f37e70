/*
 * Describes a segment item identified only by its segment index; equality compares that index and
 * ignores the start and end held by the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class PositionedItem2 : EqualityHelper
{
    // Instance constructors
    public PositionedItem2(int segmentIndex)
        : base(-1, -1)
    {
        // The index-only form passes -1 for both start and end to the base.
        this.segmentIndex = segmentIndex;
    }
    public PositionedItem2(IndexedItem2 item)
        : base(item.GetStart(), item.GetEnd())
    {
        segmentIndex = item.Index();
    }
    // Properties
    public int GetSegmentIndex()
    {
        return this.segmentIndex;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind4 GetKind()
    {
        return ItemKind4.Segment;
    }

    // Methods
    public override IEnumerable<IndexRange2> __n57decdeb53b2ad117126ad6c()
    {
        // Yields one IndexedItem2 that carries the segment index, with start and end set to -1.
        yield return new IndexedItem2(this.GetSegmentIndex(), -1, -1);
    }
    public override bool Equals(EqualityHelper obj)
    {
        var other = obj as PositionedItem2;
        if (this == obj)
            return true;
        return (other != null) && this.GetSegmentIndex().Equals(other.GetSegmentIndex());
    }

    // Fields
    private readonly int segmentIndex;
}
