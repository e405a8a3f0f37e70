/*
 * Enumerable sequence of elements paired with a key that GetKey returns.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IGroup<TKey, TElement> : IEnumerable<TElement>, IEnumerable {
    TKey GetKey();
}
