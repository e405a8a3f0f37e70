/// <summary>
/// Profile built with a true flag and a condition covering the Primary and Secondary color kinds.
/// </summary>
internal sealed class DefaultStyleSet : ProfileBase
{
	internal DefaultStyleSet() : base(StringTable.Get(1247611130), true, null, ConditionFactory.OfItems(new ColorKind2[]
	{
		ColorKind2.Primary,
		ColorKind2.Secondary
	}))
	{
	}
}
