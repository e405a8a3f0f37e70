/*
 * Enumerable that returns another ISortable ordered by a selected key, a key comparer and a
 * descending flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal interface ISortable<T> : IEnumerable<T>, IEnumerable {
    ISortable<T> SortBy<TKey>(KeySelector<T, TKey> keySelector, IComparer<TKey> comparer, Boolean descending);
}
