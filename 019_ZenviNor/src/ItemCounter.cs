/// <summary>
/// Holds one integer item count on top of CounterBase, with plain accessors.
/// </summary>
internal sealed class ItemCounter : CounterBase {
  private int itemCount;

  public int GetItemCount() {
    return itemCount;
  }

  public void SetItemCount(int value) {
    itemCount = value;
  }
}
