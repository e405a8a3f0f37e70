/*
 * Holds a single byte as a ValueWrapper and converts other values into it. SetValue narrows a
 * boxed number with an explicit cast and passes anything else to Convert.ToByte. Merge reads
 * another wrapper chosen by its GetKind code, copies its target type and converts its value,
 * throwing ArgumentOutOfRangeException for kinds it does not list. Clone makes a new instance with
 * the same value and target type.
 */
using System;

internal sealed class ByteVariant : ValueWrapper
{
    private byte value;

    public byte ByteValue()
    {
        return value;
    }

    public void ByteValue(byte a)
    {
        value = a;
    }

    public override ValueWrapper Clone()
    {
        ByteVariant copy = new ByteVariant();
        copy.ByteValue(value);
        copy.SetTargetType(GetTargetType());
        return copy;
    }

    public override object GetValue()
    {
        return ByteValue();
    }

    public override void SetValue(object a)
    {
        // Integer casts keep only the low eight bits in the default unchecked context, so an int
        // 300 becomes 44, while the Convert.ToByte fallback throws OverflowException for
        // out-of-range values and returns 0 for null.
        if (a is short)
        {
            ByteValue((byte)(short)a);
            return;
        }
        if (a is int)
        {
            ByteValue((byte)(int)a);
            return;
        }
        if (a is long)
        {
            ByteValue((byte)(long)a);
            return;
        }
        if (a is ushort)
        {
            ByteValue((byte)(ushort)a);
            return;
        }
        if (a is uint)
        {
            ByteValue((byte)(uint)a);
            return;
        }
        if (a is ulong)
        {
            ByteValue((byte)(ulong)a);
            return;
        }
        // Floating-point casts truncate toward zero, so 3.9f becomes 3.
        if (a is float)
        {
            ByteValue((byte)(float)a);
            return;
        }
        if (a is double)
        {
            ByteValue((byte)(double)a);
            return;
        }
        // A boxed byte matches none of the branches above and reaches this call, which returns it
        // unchanged.
        ByteValue(Convert.ToByte(a));
    }

    public override ValueWrapper Merge(ValueWrapper a)
    {
        // The target type is copied before the switch, so it is overwritten even when the kind is
        // not listed and the method throws.
        SetTargetType(a.GetTargetType());
        // Each kind code decides which concrete wrapper type is cast to, so a wrapper whose code
        // and class disagree throws InvalidCastException.
        switch (a.GetKind())
        {
            case 15:
                ByteValue(Convert.ToByte(((BoolValueOption)a).Value()));
                break;
            case 12:
                ByteValue(((ByteVariant)a).ByteValue());
                break;
            case 26:
                ByteValue((byte)((DoubleSource)a).GetDouble());
                break;
            case 1:
                ByteValue((byte)((IntegerValue)a).Value());
                break;
            case 13:
                ByteValue((byte)((LongValue)a).GetValue4());
                break;
            case 17:
                ByteValue((byte)((SignedByteValue)a).GetValue5());
                break;
            case 19:
                ByteValue(Convert.ToByte((object)((EnumWrapper)a).GetEnumValue()));
                break;
            case 8:
                ByteValue((byte)((NumberValue)a).GetValue11());
                break;
            case 22:
                ByteValue((byte)((FloatValue)a).GetValue9());
                break;
            case 0:
                // The handle is narrowed to int first and then to byte.
                ByteValue((byte)(int)((HandleValue)a).GetHandle());
                break;
            case 20:
                ByteValue((byte)(uint)((NativeUnsignedValue)a).GetValue3());
                break;
            case 16:
                ByteValue((byte)((UInt16Value)a).GetValue10());
                break;
            case 3:
                ByteValue((byte)((UIntValue)a).Value());
                break;
            case 14:
                ByteValue((byte)((UnsignedLongValue)a).GetValue7());
                break;
            case 7:
                ByteValue(Convert.ToByte(((ValueHolder7)a).GetValue8()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Merge changes this instance and returns it.
        return this;
    }
}
