/// <summary>
/// Wraps a struct together with a flag that is set only when a value is assigned, either through
/// the constructor that takes a value or through the Value setter. Implicit conversions go both
/// ways. Converting to T returns default(T) if no value was ever set, and converting a null wrapper
/// throws NullReferenceException.
/// </summary>
internal sealed class OptionalValue<T> where T : struct
{
    private T value;
    private bool hasValue;

    public OptionalValue()
    {
        this.hasValue = false;
    }

    public OptionalValue(T val)
    {
        this.Value(val);
    }

    public T Value()
    {
        return this.value;
    }

    public void Value(T val)
    {
        this.value = val;
        this.hasValue = true;
    }

    public bool HasValue()
    {
        return this.hasValue;
    }

    public static implicit operator T(OptionalValue<T> optional)
    {
        return optional.Value();
    }

    public static implicit operator OptionalValue<T>(T val)
    {
        return new OptionalValue<T>(val);
    }

    public override string ToString()
    {
        return this.value.ToString();
    }
}
