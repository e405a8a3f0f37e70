/// <summary>
/// Holds one value of type T0 through typed accessors; the private boxed setter casts, throwing on
/// a mismatched type.
/// </summary>
internal sealed class ValueHolder3<T0> : ElementContainer
{
    private T0 m_value;

    public T0 GetValue()
    {
        return this.m_value;
    }

    public void SetValue(T0 value)
    {
        this.m_value = value;
    }

    private object GetBoxedValue()
    {
        return this.GetValue();
    }

    private void SetBoxedValue(object value)
    {
        this.SetValue((T0)value);
    }
}
