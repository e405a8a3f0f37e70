/*
 * Wraps an unsigned 32-bit integer as a Variant with type code 2. SetValue2 turns common numeric
 * types into the value by explicit casts and sends everything else to Convert.ToUInt32. Clone
 * copies the value and the name. Assign copies the name and then converts from another Variant,
 * choosing the source class by its TypeId. Assign accepts more codes than FloatValue, including
 * boolean, pointer-sized and native unsigned values.
 */
using System;

/// <summary>Unsigned integer value.</summary>
internal sealed class UIntValue : Variant
{
    private uint value;

    public UIntValue()
    {
    }

    public uint GetValue()
    {
        return value;
    }

    public void SetValue(uint value)
    {
        this.value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    /// <summary>
    /// These casts follow C# unchecked rules unless the build enables overflow checking. Under
    /// those rules an int of -1 becomes 4294967295, a long of 4294967296 becomes 0, and a double of
    /// 3.7 truncates to 3.
    /// </summary>
    public override void SetValue2(object value)
    {
        if (value is short)
        {
            SetValue((uint) ((short) value));
            return;
        }

        if (value is int)
        {
            SetValue((uint) ((int) value));
            return;
        }

        if (value is long)
        {
            SetValue((uint) ((long) value));
            return;
        }

        if (value is ulong)
        {
            SetValue((uint) ((ulong) value));
            return;
        }

        if (value is float)
        {
            SetValue((uint) ((float) value));
            return;
        }

        if (value is double)
        {
            SetValue((uint) ((double) value));
            return;
        }

        // Other types, such as byte, sbyte, decimal or string, go through Convert.ToUInt32, which
        // range-checks them, so an sbyte of -1 throws OverflowException.
        SetValue(Convert.ToUInt32(value));
    }

    public override Variant Clone()
    {
        var ui = new UIntValue();
        ui.SetValue(this.value);
        ui.SetName(GetName());
        return ui;
    }

    public override int TypeId()
    {
        return 2;
    }

    /// <summary>
    /// Narrowing cases cast directly and keep low bits or truncate. Enum and object sources go
    /// through Convert.ToUInt32, which throws when the value is out of range.
    /// </summary>
    public override Variant Assign(Variant field)
    {
        SetName(field.GetName());
        switch (field.TypeId())
        {
            case 19:
                {
                    // A boolean becomes 1 for true and 0 for false.
                    SetValue(Convert.ToByte(((BooleanVariant) field).Value()));
                    break;
                }

            case 10:
                {
                    SetValue(((ByteVariant) field).ByteValue());
                    break;
                }

            case 13:
                {
                    SetValue((uint) ((ShortValue) field).Value());
                    break;
                }

            case 8:
                {
                    SetValue((uint) ((IntegerVariant) field).Value());
                    break;
                }

            case 4:
                {
                    SetValue((uint) ((SByteWrapper) field).Value());
                    break;
                }

            case 20:
                {
                    SetValue(((UShortValue) field).Value());
                    break;
                }

            case 2:
                {
                    SetValue(((UIntValue) field).GetValue());
                    break;
                }

            case 7:
                {
                    SetValue((uint) ((LongValue) field).Value());
                    break;
                }

            case 11:
                {
                    SetValue((uint) ((UInt64Value) field).Value());
                    break;
                }

            case 22:
                {
                    SetValue(Convert.ToUInt32(((EnumValueHolder) field).Value3()));
                    break;
                }

            case 5:
                {
                    SetValue(Convert.ToUInt32(((ObjectValue) field).Value()));
                    break;
                }

            case 15:
                {
                    // The pointer-sized value is cast to int before it is reinterpreted as
                    // unsigned.
                    SetValue((uint) (int) ((IntPtrVariant) field).Value());
                    break;
                }

            case 18:
                {
                    SetValue((uint) ((NativeUIntValue) field).Value());
                    break;
                }

            case 21:
                {
                    SetValue((uint) ((FloatValue) field).GetValue());
                    break;
                }

            case 12:
                {
                    SetValue((uint) ((DoubleValue) field).Value());
                    break;
                }

            // Any code not listed, including unknown ones, throws after the name has already been
            // copied.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
