/// <summary>
/// Wraps one T0 value in a readonly field set at construction.
/// </summary>
internal sealed class ValueHolder4<T0>
{
    public readonly T0 Value;

    public ValueHolder4(T0 value)
    {
        Value = value;
    }
}
