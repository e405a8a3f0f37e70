/*
 * Gives an indexed entity list its backing list and int-keyed map, and every constructor creates
 * both empty. The capacity constructor presizes both when the capacity is nonzero and uses the
 * default sizes when it is zero.
 */
using System.Collections.Generic;

internal sealed class IndexedCollection : IndexedItemList
{
  public IndexedCollection(ImageCodecState state, int handle)
    : base((EntityRecord4) state, handle)
  {
    this.Initialize();
  }

  /// <summary>
  /// Builds the same empty containers as Initialize, written inline.
  /// </summary>
  public IndexedCollection(ImageCodecState state, string name)
    : base((EntityRecord4) state, name)
  {
    this.items = new List<EntityBase>();
    this.itemMap = new Dictionary<int, EntityBase>();
  }

  public IndexedCollection(ImageCodecState state, string name, int initialCapacity)
    : base((EntityRecord4) state, name, initialCapacity)
  {
    if (initialCapacity == 0)
    {
      this.Initialize();
    }
    else
    {
      this.items = new List<EntityBase>(initialCapacity);
      this.itemMap = new Dictionary<int, EntityBase>(initialCapacity);
    }
  }

  private void Initialize()
  {
    this.items = new List<EntityBase>();
    this.itemMap = new Dictionary<int, EntityBase>();
  }
}
