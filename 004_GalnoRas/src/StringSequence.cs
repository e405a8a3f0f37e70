/*
 * Enumerable collection whose Add and Remove return bools, with Contains, Clear and GetCount.
 */
using System.Collections;
using System.Collections.Generic;

internal interface StringSequence<T> : IEnumerable<T>, IEnumerable
{
	bool Add(T item);

	void Clear();

	bool Contains(T item);

	bool Remove(T item);

	int GetCount();
}
