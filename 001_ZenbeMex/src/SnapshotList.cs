/*
 * Wraps a non-null collection and copies its current contents into a new array on every ToArray
 * call, so later changes never reach earlier arrays.
 */
using System;
using System.Collections.Generic;

internal sealed class SnapshotList<T0> {
    private readonly ICollection<T0> items;

    public SnapshotList(ICollection<T0> items) {
        if (items == null)
            throw new ArgumentNullException(StringTable.cgza(1246195150));
        this.items = items;
    }

    public T0[] ToArray() {
        T0[] array = new T0[this.items.Count];
        this.items.CopyTo(array, 0);
        return array;
    }
}
