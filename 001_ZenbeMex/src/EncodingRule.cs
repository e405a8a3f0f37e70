/// <summary>
/// Profile built from a fixed name, a true flag, ColorKind2.ezma, and a condition over ezma and
/// ezmb.
/// </summary>
internal sealed class EncodingRule : ProfileBase
{
	internal EncodingRule()
		: base(jqq.cgza(1247103195), true, ColorKind2.ezma, ConditionFactory.OfItems(new ColorKind2[] { ColorKind2.ezma, ColorKind2.ezmb }))
	{
	}
}
