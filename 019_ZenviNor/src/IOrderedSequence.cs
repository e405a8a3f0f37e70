/*
 * A sequence that can be ordered again by a key selector and comparer, ascending or descending,
 * and yields another ordered sequence.
 */
using System.Collections.Generic;

internal interface IOrderedSequence<T0> : IEnumerable<T0>, System.Collections.IEnumerable {

	IOrderedSequence<T0> CreateOrderedEnumerable<TKey>(Converter2<T0, TKey> keySelector, IComparer<TKey> comparer, bool descending);
}
