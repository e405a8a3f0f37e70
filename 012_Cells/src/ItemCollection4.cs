/*
 * Gives typed access to the base collection's InnerList for ConnectionOptions items, with lookup
 * by Equals and a null check on append.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ItemCollection4 : ItemCollectionBase, IEnumerable
{
  /// <summary>
  /// as returns null for a stored object of another type.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal ConnectionOptions this[int index] => this.InnerList[index] as ConnectionOptions;

  internal bool Contains(ConnectionOptions item) => this.IndexOf(item) >= 0;

  internal int IndexOf(ConnectionOptions item)
  {
    // A null item is never searched for and gives -1.
    if (item != null)
    {
      int count = this.Count;
      for (int index = 0; index < count; ++index)
      {
        if (item.Equals(this.InnerList[index]))
          return index;
      }
    }
    return -1;
  }

  internal void CopyItemsTo(ConnectionOptions[] array, int index) => this.InnerList.CopyTo((Array) array, index);

  internal void Append(ConnectionOptions item)
  {
    if (item == null)
      throw new ArgumentNullException(StringPool.Lookup(-187773064));
    this.InnerList.Add((object) item);
  }

  internal void RemoveAll() => this.InnerList.Clear();
}
