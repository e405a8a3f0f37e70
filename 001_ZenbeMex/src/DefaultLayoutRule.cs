/// <summary>
/// Named format registered as "FORM_CHECKBOX" with the true flag and TextSymbol009 as its first
/// value. It also takes an array that alaj builds from seventeen Value2 symbols, TextSymbol009
/// among them.
/// </summary>
internal sealed class DefaultLayoutRule : NamedFormat
{
	internal DefaultLayoutRule()
		: base("FORM_CHECKBOX", true, Value2.TextSymbol009, ArrayBuilder.alaj(new Value2[]
		{
			Value2.TextSymbol009, Value2.TextSymbol032, Value2.TextSymbol035, Value2.TextSymbol183, Value2.TextSymbol181, Value2.TextSymbol029, Value2.TextSymbol180, Value2.TextSymbol046, Value2.TextSymbol182, Value2.TextSymbol184,
			Value2.TextSymbol100, Value2.TextSymbol027, Value2.TextSymbol028, Value2.TextSymbol101, Value2.TextSymbol102, Value2.TextSymbol103, Value2.TextSymbol104
		}))
	{
	}
}
