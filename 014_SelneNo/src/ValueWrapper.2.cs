/// <summary>
/// Immutable holder of one ValueKind; the parameterless constructor uses ValueKind.None.
/// </summary>
internal sealed class ValueWrapper
{
    private readonly ValueKind value;

    public ValueWrapper() : this(ValueKind.None)
    {
    }

    public ValueWrapper(ValueKind value)
    {
        this.value = value;
    }

    public ValueKind GetValue()
    {
        return value;
    }
}
