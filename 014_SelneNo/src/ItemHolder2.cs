/// <summary>
/// Holds an array of PointD3 items by reference through a getter and setter pair; the array starts
/// out null.
/// </summary>
[Tag]
internal sealed class ItemHolder2 : OwnerHolder
{
  private PointD3[] items;

  public PointD3[] GetItems() => this.items;

  public void SetItems(PointD3[] value) => this.items = value;
}
