/*
 * Named store of IColorMap items that can merge from another repository.
 */
using System.Collections.Generic;

#nullable disable
internal interface IRepository<T> where T : IColorMap
{
  void MergeFrom(IRepository<T> other);

  T GetItem(string name);

  IEnumerable<string> GetNames();
}
