/*
 * Wraps one sbyte value and converts incoming values of many kinds into it. SetValue(object)
 * branches on the boxed value's runtime type, while Merge branches on the other wrapper's reported
 * kind and casts to the matching wrapper class. Both paths end in the typed setter. Clone copies
 * the value and target type into a new instance.
 */
using System;

internal sealed class SignedByteValue : ValueWrapper
{
    private sbyte value;

    public sbyte GetValue5()
    {
        return value;
    }

    public void SetValue(sbyte newValue)
    {
        value = newValue;
    }

    public override object GetValue()
    {
        return GetValue5();
    }

    public override void SetValue(object newValue)
    {
        // Integer branches use explicit casts, which in an unchecked context keep the low 8 bits:
        // int 200 becomes -56, int 300 becomes 44, and byte 255 becomes -1.
        if (newValue is byte)
        {
            SetValue((sbyte)(byte)newValue);
            return;
        }
        if (newValue is short)
        {
            SetValue((sbyte)(short)newValue);
            return;
        }
        if (newValue is int)
        {
            SetValue((sbyte)(int)newValue);
            return;
        }
        if (newValue is long)
        {
            SetValue((sbyte)(long)newValue);
            return;
        }
        if (newValue is ushort)
        {
            SetValue((sbyte)(ushort)newValue);
            return;
        }
        if (newValue is uint)
        {
            SetValue((sbyte)(uint)newValue);
            return;
        }
        if (newValue is ulong)
        {
            SetValue((sbyte)(ulong)newValue);
            return;
        }
        // Float and double casts drop the fractional part, so 3.9f becomes 3 and -3.9 becomes -3.
        if (newValue is float)
        {
            SetValue((sbyte)(float)newValue);
            return;
        }
        if (newValue is double)
        {
            SetValue((sbyte)(double)newValue);
            return;
        }
        // Any other type, including an sbyte, goes through Convert.ToSByte. Unlike the casts
        // above, it throws OverflowException for values outside -128 to 127.
        SetValue(Convert.ToSByte(newValue));
    }

    public override ValueWrapper Clone()
    {
        var copy = new SignedByteValue();
        // The field is an sbyte, so this calls the typed setter directly.
        copy.SetValue(value);
        copy.SetTargetType(GetTargetType());
        return copy;
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        // This runs before the switch, so an unsupported kind has already replaced the target type
        // when the exception is thrown.
        SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case ValueKind.Boolean:
                // true becomes 1 and false becomes 0.
                SetValue(Convert.ToSByte(((BoolValueOption)other).Value()));
                break;
            case ValueKind.SByte:
                SetValue(((SignedByteValue)other).GetValue5());
                break;
            case ValueKind.Enum:
                // Enum and object kinds go through Convert and throw on out-of-range values, while
                // the numeric kinds below truncate by cast.
                SetValue(Convert.ToSByte(((EnumWrapper)other).GetEnumValue()));
                break;
            case ValueKind.Byte:
                SetValue((sbyte)((ByteVariant)other).ByteValue());
                break;
            case ValueKind.Decimal:
                SetValue((sbyte)((DoubleSource)other).GetNumber());
                break;
            case ValueKind.Int32:
                SetValue((sbyte)((IntegerValue)other).Value());
                break;
            case ValueKind.UInt16:
                SetValue((sbyte)((UInt16Value)other).GetValue10());
                break;
            case ValueKind.UInt32:
                SetValue((sbyte)((UIntValue)other).Value());
                break;
            case ValueKind.Int64:
                SetValue((sbyte)((LongValue)other).GetValue4());
                break;
            case ValueKind.UInt64:
                SetValue((sbyte)((UnsignedLongValue)other).GetValue7());
                break;
            case ValueKind.Object:
                SetValue(Convert.ToSByte(((ValueHolder7)other).GetValue8()));
                break;
            case ValueKind.Handle:
                // The handle is narrowed to int first and then cast to sbyte, which keeps only its
                // low 8 bits.
                SetValue((sbyte)(int)((HandleValue)other).GetHandle());
                break;
            case ValueKind.Single:
                SetValue((sbyte)((FloatValue)other).GetValue9());
                break;
            case ValueKind.Double:
                SetValue((sbyte)((NumberValue)other).GetValue11());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The same instance is returned, now holding the merged value.
        return this;
    }
}
