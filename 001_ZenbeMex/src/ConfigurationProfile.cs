/// <summary>
/// Fixed NamedFormat with a StringTable name and the values TextSymbol197 and TextSymbol198.
/// </summary>
internal sealed class ConfigurationProfile : NamedFormat
{
    internal ConfigurationProfile()
        : base(StringTable.GetString(1247612923), false, null, ArrayBuilder.ListOf(new Value2[] { Value2.TextSymbol197, Value2.TextSymbol198 }))
    {
    }
}
