/// <summary>
/// Passes a string-table name, false, TextSymbol036 and the four symbols TextSymbol036 to
/// TextSymbol039 to the NamedFormat base.
/// </summary>
internal sealed class StandardBorderStyles : NamedFormat
{
	internal StandardBorderStyles()
		: base(StringTable.Get(1247617928), false, Value2.TextSymbol036, ArrayBuilder.Build(new Value2[4] { Value2.TextSymbol036, Value2.TextSymbol037, Value2.TextSymbol038, Value2.TextSymbol039 }))
	{
	}
}
