/// <summary>
/// Delegates item equality to HashableItem.AreEqual and hashes with ComputeHash, with a null item
/// hashing to zero.
/// </summary>
internal sealed class ItemComparer
{
  public bool Equals(HashableItem a, HashableItem b) => HashableItem.AreEqual(a, b);

  public int GetHashCode(HashableItem item) => item == null ? 0 : item.ComputeHash();
}
