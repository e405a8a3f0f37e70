/// <summary>
/// Builds a NamedFormat from a table string, true, TextSymbol088 and a two-symbol array.
/// </summary>
internal sealed class DefaultLayoutSettings : NamedFormat
{
	internal DefaultLayoutSettings() : base(StringTable.cgza(1247618226), true, Value2.TextSymbol088, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol087, Value2.TextSymbol088 })) {}
}
