/// <summary>
/// Fixes the base NamedFormat to name "Hmac", flag true, TextSymbol071 and a three-symbol list.
/// </summary>
internal sealed class DefaultFeatureSet : NamedFormat
{
    internal DefaultFeatureSet() : base("Hmac", true, Value2.TextSymbol071, ArrayBuilder.alaj(new Value2[]
    {
        Value2.TextSymbol071,
        Value2.TextSymbol120,
        Value2.TextSymbol087
    }))
    {
    }
}
