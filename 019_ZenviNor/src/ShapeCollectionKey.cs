/*
 * A shape-list key that equals another ShapeCollectionKey when ListsEqual finds their lists equal.
 * The same reference is always equal, and any other type is never equal. GetObjectProperties
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;

internal sealed class ShapeCollectionKey : EqualityHelper
{
    private readonly List<SourceKey> table;
    public override ItemKind4 GetKind() => ItemKind4.SORTENTSTABLE;
    public List<SourceKey> GetShapes() => this.table;

    public override IEnumerable<IndexRange2> GetObjectProperties()
    {
        throw new NotSupportedException();
    }

    public override bool Equals(EqualityHelper other)
    {
        if (ReferenceEquals(this, other)) return true;
        var key = other as ShapeCollectionKey;
        if (key == null) return false;

        return EqualityHelper.ListsEqual<SourceKey>(GetShapes(), key.GetShapes());
    }
}
