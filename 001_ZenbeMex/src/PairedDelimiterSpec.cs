/// <summary>
/// A fixed named format made of one table name, flag false, no third argument, and two text
/// symbols.
/// </summary>
internal sealed class PairedDelimiterSpec : NamedFormat
{
	internal PairedDelimiterSpec() : base(StringTable.cgza(1247611095), false, null, ArrayBuilder.alaj(new Value2[]
	{
			Value2.TextSymbol185,
			Value2.TextSymbol186
	}))
	{
	}
}
