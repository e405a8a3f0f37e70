/// <summary>
/// Passes fixed arguments to NamedFormat: a table string, true, TextSymbol030 and three values.
/// </summary>
internal sealed class SymbolNamedFormat : NamedFormat
{
    internal SymbolNamedFormat()
        : base(StringTable.GetString(1247207658), true, Value2.TextSymbol030,
        ArrayBuilder.Of(new Value2[] { Value2.TextSymbol030, Value2.TextSymbol029, Value2.TextSymbol031 })
        )
    {
    }
}
