internal sealed class LayoutSpecification : NamedFormat
{
	/// <summary>
	/// Passes the NamedFormat base a looked-up name, true, TextSymbol014, and an array of
	/// TextSymbol014 and TextSymbol019.
	/// </summary>
	internal LayoutSpecification()
		: base(StringTable.cgza(1247613012), true, Value2.TextSymbol014, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol014, Value2.TextSymbol019 }))
	{
	}
}
