/*
 * Enumerable groups by key, with a key check, a count, and per-key values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal interface ILookupTable<TKey, TValue> : IEnumerable<IGroup<TKey, TValue>>, IEnumerable {
    Boolean ContainsKey(TKey key);
    Int32 GetCount();
    /// <summary>
    /// Gives the indexer the metadata name Values instead of the default Item.
    /// </summary>
    [IndexerName("Values")]
    IEnumerable<TValue> this[TKey key] {
        get;
    }
}
