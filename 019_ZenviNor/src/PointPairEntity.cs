/*
 * Turns a coded value into a pair of lengths through CssLength.FromValue. A single value, or a
 * one-item list, puts the same object in both slots.
 */
#pragma warning disable

internal sealed class PointPairEntity : TypedWrapper
{
  private WeightedOwner first;
  private WeightedOwner second;

  private PointPairEntity(CodedValue value)
    : base(value)
  {
    // A value with code 2 is cast to NodeList. If it has two or more items, only items 0 and 1 are
    // used and the rest are ignored.
    if (value.GetCode() == 2)
    {
      NodeList nodeList = (NodeList) value;
      if (nodeList.GetCount() == 1)
      {
        WeightedOwner owner;
        this.second = owner = CssLength.FromValue((UnsupportedRecordBase) nodeList[0]);
        this.first = owner;
      }
      else
      {
        this.first = CssLength.FromValue((UnsupportedRecordBase) nodeList[0]);
        this.second = CssLength.FromValue((UnsupportedRecordBase) nodeList[1]);
      }
    }
    else
      this.second = this.first = CssLength.FromValue((UnsupportedRecordBase) value);
  }

  internal static PointPairEntity Create(CodedValue value) => new PointPairEntity(value);

  public WeightedOwner GetFirst() => this.first;

  public WeightedOwner GetSecond() => this.second;
}
