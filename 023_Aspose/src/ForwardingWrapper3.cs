/// <summary>
/// Adds no members; it only passes its parent to ParentState's constructor.
/// </summary>
internal sealed class ForwardingWrapper3 : ParentState
{
  public ForwardingWrapper3(ParentState parent) : base(parent)
  {
  }
}
