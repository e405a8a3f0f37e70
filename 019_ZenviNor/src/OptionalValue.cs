/// <summary>
/// Wraps a value type together with a flag that tells whether a value was set. Only SetValue and
/// the value constructor set the flag. Converting from T marks the wrapper as set, while GetValue
/// and the conversion to T return default(T) when it is unset.
/// </summary>
internal sealed class OptionalValue<T> where T : struct
{
    private T value;

    private bool hasValue;

    public OptionalValue()
    {
        hasValue = false;
    }

    public OptionalValue(T value)
    {
        SetValue(value);
    }

    public T GetValue()
    {
        return value;
    }

    public void SetValue(T value)
    {
        this.value = value;
        hasValue = true;
    }

    public bool HasValue()
    {
        return hasValue;
    }

    public static implicit operator T(OptionalValue<T> value)
    {
        return value.GetValue();
    }

    public static implicit operator OptionalValue<T>(T value)
    {
        return new OptionalValue<T>(value);
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
