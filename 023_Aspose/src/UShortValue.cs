/*
 * Stores one ushort behind ValueAdapter, filling it from boxed values in Assign or from other
 * adapters in Resolve.
 */
using System;

internal sealed class UShortValue : ValueAdapter
{
    private ushort value;

    /// <summary>
    /// 16 is also the code that Resolve maps to UShortValue.
    /// </summary>
    public UShortValue() : base(16)
    {
    }

    /// <summary>
    /// This hides the base Code; through a ValueAdapter reference the base member runs, and that is
    /// what Resolve switches on.
    /// </summary>
    public new ushort Code()
    {
        return value;
    }

    public void SetValue(ushort value)
    {
        this.value = value;
    }

    public override object ToObject()
    {
        return Code();
    }

    public override void Assign(object value)
    {
        // Integer casts here are unchecked by default and keep the low 16 bits: int 70000 gives
        // 4464 and short -1 gives 65535.
        if (value is short s)
        {
            SetValue((ushort)s);
            return;
        }
        if (value is int i)
        {
            SetValue((ushort)i);
            return;
        }
        if (value is long l)
        {
            SetValue((ushort)l);
            return;
        }
        if (value is uint ui)
        {
            SetValue((ushort)ui);
            return;
        }
        if (value is ulong ul)
        {
            SetValue((ushort)ul);
            return;
        }
        // Float and double lose their fraction, so 3.9 gives 3.
        if (value is float f)
        {
            SetValue((ushort)f);
            return;
        }
        if (value is double d)
        {
            SetValue((ushort)d);
            return;
        }
        // Anything else goes through Convert, which gives 0 for null and throws on values outside
        // 0 to 65535.
        SetValue(Convert.ToUInt16(value));
    }

    public override ValueAdapter Clone()
    {
        // The copy keeps both the number and the value type.
        UShortValue copy = new UShortValue();
        copy.SetValue(value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override ValueAdapter Resolve(ValueAdapter source)
    {
        // The value type is copied before the switch, so an unlisted code still changes it before
        // the exception.
        SetValueType(source.GetValueType());
        // Each case casts the source to the adapter class paired with its code and narrows that
        // class's value.
        switch (source.Code())
        {
            case 0:
                SetValue((ushort)(long)((NativeIntValue)source).Code());
                break;
            case 1:
                SetValue((ushort)((Int32Value)source).Code());
                break;
            case 3:
                SetValue((ushort)((UInt32Value)source).Code());
                break;
            case 7:
                SetValue(Convert.ToUInt16(((NullValue)source).Code()));
                break;
            case 8:
                SetValue((ushort)((DoubleValue)source).Code());
                break;
            case 12:
                SetValue((ushort)((ByteValue)source).Code());
                break;
            case 13:
                SetValue((ushort)((Int64Value)source).Code());
                break;
            case 14:
                SetValue((ushort)((StringValue)source).Code());
                break;
            case 15:
                // A boolean becomes 1 or 0.
                SetValue(Convert.ToByte(((BoolValue)source).Code()));
                break;
            case 16:
                SetValue(((UShortValue)source).Code());
                break;
            case 17:
                SetValue((ushort)((ULongValue)source).Code());
                break;
            case 19:
                SetValue(Convert.ToUInt16(((EnumValue)source).Code()));
                break;
            case 20:
                SetValue((ushort)(ulong)((NativeUIntValue)source).Code());
                break;
            case 22:
                SetValue((ushort)((CharValue2)source).Code());
                break;
            case 26:
                SetValue((ushort)((ArrayValue2)source).Code());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
