/// <summary>
/// Base handler that reads its item count once, at construction, as value 1 of a NumericValue.
/// </summary>
internal abstract class CountedItemBase : FormatHandler
{
  private int itemCount;

  protected CountedItemBase(string a, ValueCodeBase b)
    : base(a, b)
  {
    this.itemCount = (int) ((NumericValue) b).GetValue(1);
  }

  protected int GetItemCount() => this.itemCount;
}
