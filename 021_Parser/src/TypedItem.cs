/*
 * Base class for typed values. Derived classes supply reading, writing and matching of the value,
 * while this class only stores and returns the associated Type.
 */
using System;

/// <summary>
/// Represents type of value
/// </summary>
internal abstract class TypedItem : ReadOnlyValueBase
{
    private Type valueType;

    public abstract object GetValue2();

    public abstract void SetValue2(object value);

    public abstract bool Matches(TypedItem other);

    public Type GetValueType()
    {
        return valueType;
    }

    public void SetValueType(Type type)
    {
        valueType = type;
    }
}
