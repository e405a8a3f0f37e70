/*
 * A typed list over CollectionBase that holds CollectionItem objects, with an indexer and a lookup
 * by runtime type.
 */
#nullable disable
#pragma warning disable
using System;
using System.Collections;
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class ItemCollection6 : CollectionBase
{
  public void Add(CollectionItem value)
  {
    this.List.Add((object) value);
  }

  [IndexerName("Item")]
  public CollectionItem this[int index]
  {
    get
    {
      return (CollectionItem) this.List[index];
    }
  }

  public bool ContainsType(Type type)
  {
    foreach (CollectionItem item in this.List)
    {
      // The type must match exactly: an item of a derived class does not count.
      if (item.GetType() == type)
        return true;
    }
    return false;
  }
}
