/*
 * Key for an element chosen by integer index. It equals another key only when that key is also an
 * IndexedElementKey with the same index. The base range comes from the source value, or is -1, -1
 * when the key is built from a bare int. The enumerator yields a single IntegerValue holding the
 * index.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexedElementKey : EqualityHelper {
    private readonly int index;
    public IndexedElementKey(int index) : base(-1, -1) {
        this.index = index;
    }
    public IndexedElementKey(IntegerValue value) : base(value.GetStart(), value.GetEnd()) {
        index = value.GetValue();
    }
    public override ItemKind4 GetKind() {
        return ItemKind4.IndexedElement;
    }
    public int GetIndex() {
        return index;
    }
    public override System.Collections.Generic.IEnumerable<IndexRange2> __n57decdeb53b2ad117126ad6c() {
        yield return new IntegerValue(GetIndex(), -1, -1);
    }
    public override bool Equals(EqualityHelper other) {
        if (ReferenceEquals(this, other)) {
            return true;
        }
        IndexedElementKey key = other as IndexedElementKey;
        if (key == null) {
            return false;
        }
        return GetIndex().Equals(key.GetIndex());
    }
}
