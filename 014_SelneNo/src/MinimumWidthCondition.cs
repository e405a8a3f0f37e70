/// <summary>
/// Matches when the stored width value is at least the viewport width, for example 800 against a
/// viewport 640 wide.
/// </summary>
internal sealed class MinimumWidthCondition : SameWidthRule
{
  public MinimumWidthCondition(string name, ValueCodeBase value) : base(name, value)
  {
  }
  public override bool Matches(MediaQueryContext context)
  {
    return this.GetFormatProvider().GetValue() >= context.GetViewportSize().Width;
  }
}
