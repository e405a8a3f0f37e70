/// <summary>
/// Int-keyed node store with direct and normal lookups, snapshots, a parent link and cloning, plus
/// a Matches test over an int key array and another collection.
/// </summary>
internal interface INodeCollection
{
  object GetItem(int key);

  object GetDirectItem(int key);

  bool Contains(int key);

  void SetItem(int key, object value);

  void Remove(int key);

  void Clear();

  ISnapshotable GetSnapshot();

  void SetSnapshot(ISnapshotable snapshot);

  INodeCollection GetParent();

  void SetParent(INodeCollection parent);

  INodeCollection Clone();

  bool Matches(int[] keys, INodeCollection other);

  int GetCount();
}
