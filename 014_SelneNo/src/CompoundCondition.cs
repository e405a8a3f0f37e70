/// <summary>
/// Joins two conditions so that both must hold, and joins their identifiers into one.
/// </summary>
internal sealed class CompoundCondition : ChainableNodeBase
{
  private IIdentifiable first;
  private IIdentifiable second;
  public CompoundCondition(IIdentifiable first, IIdentifiable second)
  {
    this.first = first;
    this.second = second;
  }
  public override string GetId()
  {
    // Ids are joined with one space, so "a" and "b" give "a b".
    return this.first.GetId() + " " + this.second.GetId();
  }
  public override bool Matches(MediaQueryContext context)
  {
    // && short-circuits, so the second condition is not evaluated when the first one fails.
    return this.first.Matches(context) && this.second.Matches(context);
  }
}

/// <summary>
/// Holds four arguments and prints them as the first four entries of a six-entry matrix whose last
/// two entries are fixed at 0.0.
/// </summary>
internal class QuadArgumentNode : ColorData
{
    internal TypedRecord FirstArgument;
    internal TypedRecord SecondArgument;
    internal TypedRecord ThirdArgument;
    internal TypedRecord FourthArgument;
    public QuadArgumentNode(TypedRecord first, TypedRecord second, TypedRecord third, TypedRecord fourth) : base(26)
    {
        this.FirstArgument = first;
        this.SecondArgument = second;
        this.ThirdArgument = third;
        this.FourthArgument = fourth;
    }
    public override string GetText()
    {
        return "matrix(" + this.FirstArgument.Serialize() + ", " + this.SecondArgument.Serialize() + ", " + this.ThirdArgument.Serialize() + ", " + this.FourthArgument.Serialize() + ", 0.0, 0.0)";
    }
    public override void SetText(string text)
    {
        // The text of this node cannot be set; every call throws.
        throw new StatusException(15);
    }
    public override TransformMatrix CreateValue()
    {
        return TransformMatrix.Create(this.FirstArgument, this.SecondArgument, this.ThirdArgument, this.FourthArgument);
    }
}
