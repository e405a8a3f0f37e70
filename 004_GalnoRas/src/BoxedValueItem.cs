/*
 * Wraps a boxed value-type instance, or null, under kind tag 0x19 (25), and merges other wrappers
 * into it. Merge adopts the other wrapper's target type and value. When both sides hold boxes of
 * the same non-primitive, non-enum struct type, it copies every instance field into the existing
 * box instead of replacing it, so every holder of that box sees the new contents.
 */
using System;
using System.Reflection;

internal sealed class BoxedValueItem : ValueWrapper
{
    private object boxedValue;

    public BoxedValueItem(object _value) : base((byte)0x19)
    {
        // Null is accepted; any non-null reference type, such as a string, throws
        // ArgumentException.
        if (_value != null && !(_value is ValueType))
        {
            throw new ArgumentException();
        }

        this.boxedValue = _value;
    }

    public object GetValue6()
    {
        return this.boxedValue;
    }

    public void SetValue2(object _value)
    {
        if (_value != null && !(_value is ValueType))
        {
            throw new ArgumentException();
        }

        this.boxedValue = _value;
    }

    public override object GetValue()
    {
        return this.GetValue6();
    }

    public override void SetValue(object _value)
    {
        this.SetValue2(_value);
    }

    private static bool CanCopyFields(Type _type)
    {
        // Only Span`1 and ReadOnlySpan`1 in the System namespace are refused; every non-generic
        // type and every other System generic passes.
        if (_type.IsGenericType && _type.Namespace == "System")
        {
            string name = _type.Name;
            if (!(name == "Span`1") && !(name == "ReadOnlySpan`1"))
            {
                return true;
            }
            return false;
        }

        return true;
    }

    public override ValueWrapper Merge(ValueWrapper e)
    {
        this.SetTargetType(e.GetTargetType());
        int kind = e.GetKind();
        // Kind 7 is unpacked through its own accessor, and any kind other than 7 or 25 is taken
        // through GetValue.
        if (kind == 7)
        {
            this.SetValue2(((ValueHolder7)e).GetValue8());
            return this;
        }

        if (kind != 25)
        {
            this.SetValue2(e.GetValue());
            return this;
        }

        object obj = ((BoxedValueItem)e).GetValue6();
        object obj2 = this.GetValue6();
        Type type;
        if (obj2 != null && obj != null)
        {
            type = obj2.GetType();
            if (!type.IsPrimitive && !type.IsEnum && type == obj.GetType() && CanCopyFields(type))
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].SetValue(obj2, fields[i].GetValue(obj));
                }

                return this;
            }
        }

        // Reached when either side is null, or the types differ or cannot be copied field by
        // field, so the box reference is replaced.
        this.SetValue2(obj);
        return this;
    }

    public override ValueWrapper Clone()
    {
        // The copy shares the same boxed object, so a later field-copying Merge on either wrapper
        // changes what both of them return.
        BoxedValueItem hho = new BoxedValueItem(this.boxedValue);
        hho.SetTargetType(GetTargetType());
        return hho;
    }
}
