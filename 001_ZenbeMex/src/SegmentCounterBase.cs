/// <summary>
/// Subclasses compute positioned nodes; CountItems sums GetCount over every item of every node's
/// list, giving 0 for an empty array.
/// </summary>
internal abstract class SegmentCounterBase : Handler
{
  public abstract PositionedMathNode[] Compute(PositionedMathNode[] nodes, float width, StrokeStyle style, AnchorResult anchor, int start);

  protected SegmentCounterBase()
  {
  }

  public int CountItems(PositionedMathNode[] nodes)
  {
    int num = 0;
    foreach (PositionedMathNode node in nodes)
    {
      foreach (MathNodeType item in node.AsList())
        num += item.GetCount();
    }
    return num;
  }
}
