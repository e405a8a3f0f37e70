/// <summary>
/// Configures the base selector under key "visited", flag true, default ValueKind3.cjdk, allowing
/// four ValueKind3 members or numbers 100 to 900 in steps of 100.
/// </summary>
internal sealed class FontWeightOption : FilteredSelector
{
	internal FontWeightOption()
		: base("visited", true, ValueKind3.cjdk, ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjdk, ValueKind3.cjds, ValueKind3.cjdt, ValueKind3.cjdu, new NumericValue(100.0), new NumericValue(200.0), new NumericValue(300.0), new NumericValue(400.0), new NumericValue(500.0), new NumericValue(600.0), new NumericValue(700.0), new NumericValue(800.0), new NumericValue(900.0) }))
	{
	}
}
