/*
 * Non-generic object collection with single and bulk add and remove, clear and contains, plus
 * read-only, empty and fixed-size queries.
 */
using System.Collections;

internal interface IItemCollection2 : ICollection, IEnumerable
{
  void AddItem(object p0);

  void AddItems(IEnumerable p0);

  void ClearItems();

  bool ContainsItem(object p0);

  bool IsReadOnly();

  bool IsEmpty();

  bool IsFixedSize();

  void RemoveItem(object p0);

  void RemoveItems(IEnumerable p0);
}
