/*
 * Configures a FilteredSelector for text values with a fixed lookup string, false, and three
 * combined flag rules.
 */
#nullable disable
internal sealed class ShapeDefaults : FilteredSelector
{
  internal ShapeDefaults()
    : base(StringTable2.Lookup(-2076429527), false, ValueKind3.Text, ArrayHelper3.CombineRules(new IFlagChecker[] { ArrayHelper3.PassThroughRule, ArrayHelper3.FlagRuleFive, ArrayHelper3.CombineRule(ValueKind3.Text) }))
  {
  }
}
