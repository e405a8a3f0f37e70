using System;

/// <summary>
/// The value type is stored separately and is not taken from the boxed value.
/// </summary>
internal abstract class TypedValue : ValueAccessorBase
{
    private Type valueType;

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>Value.</returns>
    public abstract object GetBoxedValue();

    /// <summary>
    /// Sets the value.
    /// </summary>
    public abstract void SetBoxedValue(object value);

    public abstract bool IsEqualTo(TypedValue field);

    protected TypedValue()
    {
    }

    public Type GetValueType()
    {
        return valueType;
    }

    public void SetValueType(Type value)
    {
        valueType = value;
    }
}
