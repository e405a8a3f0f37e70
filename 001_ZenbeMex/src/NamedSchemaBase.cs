/*
 * Abstract base whose constructor forwards the given name with fixed arguments to NamedFormat.
 */
#nullable disable

internal abstract class NamedSchemaBase : NamedFormat
{
    protected NamedSchemaBase(string name)
        : base(name, true, Value2.ZeroNumber, ArrayBuilder.alaj(ArrayBuilder.alaj(Value2.TextSymbol009), ArrayBuilder.akzx, ArrayBuilder.akzw)) { }
}
