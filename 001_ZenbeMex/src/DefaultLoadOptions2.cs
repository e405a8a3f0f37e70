/// <summary>
/// Fixed preset of FilteredSelector, built from a table string, false, null and KindRuleZero.
/// </summary>
internal sealed class DefaultLoadOptions2 : FilteredSelector
{
    internal DefaultLoadOptions2() : base(StringTable2.Lookup(-2076439425), false, null, ArrayHelper3.KindRuleZero)
    {
    }
}
