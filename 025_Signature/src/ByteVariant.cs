/*
 * Stores a single byte and fills it from other values: SetValue2 takes a boxed number, Assign
 * takes another holder and picks its branch from the source's TypeId, and Clone makes a new holder
 * with the same byte and ValueType. Numeric sources are narrowed with plain casts. Booleans, enum
 * and object holders, and any boxed type not listed go through Convert.ToByte, which throws
 * OverflowException outside 0 to 255.
 */
using System;

/// <summary>
/// Holds a byte value.
/// </summary>
internal sealed class ByteVariant : Variant
{
    private byte byteValue;

    public byte ByteValue
    {
        get { return byteValue; }
        set { byteValue = value; }
    }

    /// <summary>
    /// The ValueType reference is shared with the copy, not duplicated.
    /// </summary>
    public override Variant Clone()
    {
        ByteVariant copy = new ByteVariant();
        copy.ByteValue = byteValue;
        copy.ValueType = ValueType;
        return copy;
    }

    public override object ValueAsObject
    {
        get { return ByteValue; }
    }

    /// <summary>
    /// Each listed primitive is unboxed to its exact type before the cast, since unboxing a boxed
    /// int straight to byte throws InvalidCastException. In an unchecked context an int of 300
    /// becomes 44. The Convert.ToByte fallback, which also takes byte, sbyte, decimal, bool and
    /// strings, throws instead.
    /// </summary>
    public override void SetValue2(object value)
    {
        if (value is short)
        {
            ByteValue = (byte)(short)value;
            return;
        }
        if (value is int)
        {
            ByteValue = (byte)(int)value;
            return;
        }
        if (value is long)
        {
            ByteValue = (byte)(long)value;
            return;
        }
        if (value is ushort)
        {
            ByteValue = (byte)(ushort)value;
            return;
        }
        if (value is uint)
        {
            ByteValue = (byte)(uint)value;
            return;
        }
        if (value is ulong)
        {
            ByteValue = (byte)(ulong)value;
            return;
        }
        if (value is float)
        {
            ByteValue = (byte)(float)value;
            return;
        }
        if (value is double)
        {
            ByteValue = (byte)(double)value;
            return;
        }
        ByteValue = Convert.ToByte(value);
    }

    public override int TypeId
    {
        get { return 10; }
    }

    /// <summary>
    /// Each case casts the source to the class tied to that id, so a holder whose TypeId does not
    /// match its class fails with InvalidCastException. ValueType is copied before the switch, so
    /// an unknown id throws after ValueType has changed, with the old byte kept. On success this
    /// instance is returned.
    /// </summary>
    public override Variant Assign(Variant source)
    {
        ValueType = source.ValueType;
        switch (source.TypeId)
        {
            case 19:
                ByteValue = Convert.ToByte(((BooleanVariant)source).Value);
                break;
            case 10:
                ByteValue = ((ByteVariant)source).ByteValue;
                break;
            case 13:
                ByteValue = (byte)((ShortValue)source).Value;
                break;
            case 8:
                ByteValue = (byte)((IntegerVariant)source).Value;
                break;
            case 7:
                ByteValue = (byte)((LongValue)source).Value;
                break;
            case 4:
                ByteValue = (byte)((SByteWrapper)source).Value;
                break;
            case 22:
                ByteValue = Convert.ToByte(((EnumValueHolder)source).Value3);
                break;
            case 12:
                ByteValue = (byte)((DoubleValue)source).Value;
                break;
            case 21:
                ByteValue = (byte)((FloatValue)source).GetValue();
                break;
            case 15:
                ByteValue = (byte)(int)((IntPtrVariant)source).Value;
                break;
            case 18:
                ByteValue = (byte)(uint)((NativeUIntValue)source).Value;
                break;
            case 20:
                ByteValue = (byte)((UShortValue)source).Value;
                break;
            case 2:
                ByteValue = (byte)((UIntValue)source).GetValue();
                break;
            case 11:
                ByteValue = (byte)((UInt64Value)source).Value;
                break;
            case 5:
                ByteValue = Convert.ToByte(((ObjectValue)source).Value);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
