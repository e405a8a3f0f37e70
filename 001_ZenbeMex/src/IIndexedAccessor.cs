/// <summary>
/// Int-keyed object store with current, original and default lookups, plus Clear and Reset.
/// </summary>
internal interface IIndexedAccessor
{
  object GetItem(int key);

  object GetOriginal(int key);

  object GetDefault(int key);

  void SetItem(int key, object value);

  void Clear();

  void Reset();
}
