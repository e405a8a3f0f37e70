/*
 * Enumerable collection whose Add and Remove report success as bool, with Clear, Contains and
 * Count.
 */
using System.Collections;
using System.Collections.Generic;

#nullable disable
internal interface IPooledCollection<T> : IEnumerable<T>, IEnumerable
{
  bool Add(T item);

  void Clear();

  bool Contains(T item);

  bool Remove(T item);

  int Count();
}
