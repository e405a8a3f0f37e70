/// <summary>
/// Wraps a struct value together with a flag that records whether it was ever set.
/// </summary>
internal sealed class OptionalValue<T> where T : struct
{
    T value;
    bool hasValue;

    /// <summary>
    /// An empty instance still returns default(T) from GetValue and from ToString.
    /// </summary>
    public OptionalValue()
    {
        hasValue = false;
    }

    public OptionalValue(T value)
    {
        SetValue(value);
    }

    public T GetValue() { return value; }
    public void SetValue(T newValue) { value = newValue; hasValue = true; }
    public bool HasValue() { return hasValue; }

    public static implicit operator T(OptionalValue<T> optional) { return optional.GetValue(); }
    /// <summary>
    /// Converting from T always gives an instance marked as set.
    /// </summary>
    public static implicit operator OptionalValue<T>(T value) { return new OptionalValue<T>(value); }

    public override string ToString() { return value.ToString(); }
}
