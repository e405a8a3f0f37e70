/*
 * Holds a boxed value-type object, or null, as a binary value node, and supports copying from
 * other node kinds and cloning. Both the constructor and SetValue throw ArgumentException for
 * reference types. As a result, every stored value is a boxed struct, primitive or enum, or null.
 */
using System;

internal sealed class ObjectHolder : ValueNode
{
    private object value;

    public ObjectHolder(object newValue) : base(CssLibraryValueType.Binary)
    {
        if (newValue != null && !(newValue is ValueType))
            throw new ArgumentException();

        value = newValue;
    }

    public object GetValue()
    {
        return value;
    }

    public void SetValue(object newValue)
    {
        if (newValue != null && !(newValue is ValueType))
            throw new ArgumentException();

        value = newValue;
    }

    public override object Value21()
    {
        return this.GetValue();
    }

    public override void SetValue3(object newObject)
    {
        this.SetValue(newObject);
    }

    /// <summary>
    /// Returns false only for a generic type in the looked-up namespace whose name matches one of
    /// the two looked-up names. Every non-generic type counts as copyable.
    /// </summary>
    private static bool IsCopyableType(Type type)
    {
        return !type.IsGenericType || type.Namespace != StringTable.Lookup(678437431) || type.Name != StringTable.Lookup(678437378) && type.Name != StringTable.Lookup(678437405);
    }

    public override ValueNode CopyFrom(ValueNode that)
    {
        SetTag(that.GetTag());

        switch (that.GetKind())
        {
            // An Array-kind source is read through ObjectValue, and its value must still pass
            // SetValue's value-type check.
            case CssLibraryValueType.Array:
                this.SetValue(((ObjectValue)that).GetValue());
                break;

            case CssLibraryValueType.Binary:
                object thatValue = ((ObjectHolder)that).GetValue();
                object thisValue = this.GetValue();
                // When both sides hold the same non-primitive, non-enum struct type, its fields
                // are copied into the existing boxed instance in place. Otherwise the stored
                // reference is replaced.
                if (thisValue is not null && thatValue is not null)
                {
                    var type = thisValue.GetType();
                    if (!type.IsPrimitive && !type.IsEnum && type == thatValue.GetType() && IsCopyableType(type))
                    {
                        foreach (System.Reflection.FieldInfo v in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                            v.SetValue(thisValue, v.GetValue(thatValue));
                        break;
                    }
                }

                this.SetValue(thatValue);
                break;

            // Other kinds are read through Value21, so a reference-type result throws in SetValue.
            default:
                this.SetValue(that.Value21());
                break;
        }
        
        return this;
    }

    public override ValueNode Clone()
    {
        // The clone shares the same boxed object. A later in-place field copy through CopyFrom on
        // either holder therefore changes both.
        ObjectHolder maybeCloned = new ObjectHolder(value);
        maybeCloned.SetTag(GetTag());

        return maybeCloned;
    }
}
