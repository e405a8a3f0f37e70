/// <summary>
/// Configures a named format from a looked-up name, a false flag, a zero number and four combined
/// flag checkers.
/// </summary>
internal sealed class DefaultFieldFilter : NamedFormat
{
    internal DefaultFieldFilter() : base(StringTable.GetString(1247617882), false, Value2.ZeroNumber, ArrayBuilder.Combine(new IFlagChecker[]
    {
        ArrayBuilder.PrimaryChecker,
        ArrayBuilder.SecondaryChecker,
        ArrayBuilder.TertiaryChecker,
        ArrayBuilder.Combine(new Value2[] { Value2.TextSymbol033, Value2.TextSymbol034 })
    }))
    {
    }
}
