/// <summary>
/// Has the same int-keyed get, set and Clear members as IIndexedAccessor, but no Reset.
/// </summary>
internal interface IItemAccessor
{
  object GetItem(int key);

  object GetOriginal(int key);

  object GetDefault(int key);

  void SetItem(int key, object value);

  void Clear();
}
