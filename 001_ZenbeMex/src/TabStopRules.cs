/// <summary>
/// Passes its base a fixed two-row rule table: {7} and {3, 5, 1}.
/// </summary>
internal sealed class TabStopRules : RuleTableBase
{
  public TabStopRules()
    : base(new int[2][]{new int[1]{ 7 }, new int[3]
    {
      3,
      5,
      1
    }})
  {
  }
}
