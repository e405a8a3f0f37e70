/*
 * Comparable run container of strings, supporting add and clear.
 */
using System.Collections;

internal interface IStringCollection : ComparableRunContainer, IChangeGroup, IStyledChange, IEnumerable
{
  void Add6(string p0);

  void Clear();
}
