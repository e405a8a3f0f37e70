/// <summary>
/// Wraps a CodedValue. It is built only through Create, and its constructor reads an int once
/// through AsFsu, storing it for GetCachedValue.
/// </summary>
internal sealed class ValueWrapper5 : TypedWrapper
{
    private readonly int cachedValue;

    private ValueWrapper5(CodedValue value) : base(value)
    {
        cachedValue = (int)AsFsu().__n8139752b8cdeda437e5428d6(1);
    }

    internal static ValueWrapper5 Create(CodedValue value)
    {
        return new ValueWrapper5(value);
    }

    public int GetCachedValue()
    {
        return cachedValue;
    }
}
