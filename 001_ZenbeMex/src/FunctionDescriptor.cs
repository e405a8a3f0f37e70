/// <summary>
/// Preset NamedFormat whose constructor passes a fixed name, false, TextSymbol193 and two flag
/// checkers.
/// </summary>
internal sealed class FunctionDescriptor
    : NamedFormat
{
    internal FunctionDescriptor()
        : base(StringTable.cgza(1247611119), false, Value2.TextSymbol193, ArrayBuilder.alaj(new IFlagChecker[] { ArrayBuilder.alaj(Value2.TextSymbol193), ArrayBuilder.akzy }))
    { }
}
