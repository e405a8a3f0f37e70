/*
 * Base for typed value holders: subclasses report a numeric TypeId and a boxed value, take values
 * from an object or another holder, and clone themselves.
 */
using System;

/// <summary>
/// Base for typed value holders.
/// </summary>
internal abstract class Variant
{
    private Type valueType;

    public Type ValueType
    {
        get { return valueType; }
        set { valueType = value; }
    }

    public abstract object ValueAsObject { get; }

    public abstract int TypeId { get; }

    public abstract void SetValue2(object value);

    public abstract Variant Assign(Variant source);

    public abstract Variant Clone();
}
