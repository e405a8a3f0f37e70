/// <summary>
/// Selector whose base is given a looked-up name, false, null and ArrayHelper3.KindRuleZero.
/// </summary>
internal sealed class EmptyFormat : FilteredSelector
{
	internal EmptyFormat() : base(StringTable2.Lookup(-2076438681), false, null, ArrayHelper3.KindRuleZero)
	{
	}
}
