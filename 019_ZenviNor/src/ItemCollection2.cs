/*
 * Holds IEntryList items in a private list and exposes them through IList members that delegate
 * straight to it. Add8 refills the collection: it clears the current items, then lets the source
 * visit this object through Accept, so whatever the source adds replaces the old contents.
 */
using System.Collections;
using System.Collections.Generic;

#nullable enable
internal sealed class ItemCollection2 : IGqrCollection, IList<IEntryList>, ICollection<IEntryList>, IEnumerable<IEntryList>, IEnumerable
{
  private readonly List<IEntryList> items;

  internal ItemCollection2() => this.items = new List<IEntryList>();

  /// <summary>
  /// Returns true exactly when no items are held; this is separate from IsReadOnly, which is always
  /// false.
  /// </summary>
  public bool IsReadOnly4() => this.Count <= 0;

  public int Count => this.items.Count;

  public bool IsReadOnly => false;

  public IEntryList this[int index]
  {
    get => this.items[index];
    set => this.items[index] = value;
  }

  public void Add8(IVisitable source)
  {
    this.items.Clear();
    source.Accept((IGqrCollection) this);
  }

  /// <summary>
  /// Creates a separate SkzCollection on each call; the held items are neither read nor removed.
  /// </summary>
  public IEntryList Dequeue()
  {
    return (IEntryList) new SkzCollection();
  }

  public IEnumerator<IEntryList> GetEnumerator()
  {
    return (IEnumerator<IEntryList>) this.items.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();

  public void Add(IEntryList item) => this.items.Add(item);

  public void Clear() => this.items.Clear();

  public bool Contains(IEntryList item) => this.items.Contains(item);

  public void CopyTo(IEntryList[] array, int arrayIndex) => this.items.CopyTo(array, arrayIndex);

  public bool Remove(IEntryList item) => this.items.Remove(item);

  public int IndexOf(IEntryList item) => this.items.IndexOf(item);

  public void Insert(int index, IEntryList item) => this.items.Insert(index, item);

  public void RemoveAt(int index) => this.items.RemoveAt(index);
}
