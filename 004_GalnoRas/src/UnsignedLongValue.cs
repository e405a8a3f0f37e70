/*
 * Holds a ulong value within a variant-style value hierarchy and converts other inputs into it.
 * Boxed numbers go through SetValue(object). Other wrappers go through Merge, which picks a cast
 * based on the wrapper's kind. Clone copies both the value and the target type. Merge changes this
 * instance in place and returns it.
 */
using System;

sealed class UnsignedLongValue : ValueWrapper
{
    private ulong storedValue;

    public ulong GetValue7()
    {
        return storedValue;
    }

    public void SetValue(ulong value)
    {
        storedValue = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    override public object GetValue()
    {
        return GetValue7();
    }

    [System.Runtime.CompilerServices.SpecialName]
    override public void SetValue(object value)
    {
        // The common signed and floating types are converted with explicit casts, so fractions are
        // truncated (3.9 becomes 3). Negative integers follow the project's checked setting,
        // either wrapping or throwing. Every other type goes through Convert.ToUInt64. It returns
        // 0 for null, throws OverflowException for negative or too-large numbers, and throws
        // InvalidCastException for types it cannot convert.
        var boxed = value;
        if (boxed is short) SetValue((ulong)(short)boxed);
        else if (boxed is int) SetValue((ulong)(int)boxed);
        else if (boxed is long) SetValue((ulong)(long)boxed);
        else if (boxed is float) SetValue((ulong)(float)boxed);
        else if (boxed is double) SetValue((ulong)(double)boxed);
        else SetValue(Convert.ToUInt64(boxed));
    }

    override public ValueWrapper Clone()
    {
        UnsignedLongValue copy = new UnsignedLongValue();
        copy.SetValue(this.GetValue7());
        // The clone carries the same target type as well as the same value.
        copy.SetTargetType(GetTargetType());
        return copy;
    }

    override public ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is taken over before the switch, so a kind that throws below still
        // leaves this instance with other's target type.
        this.SetTargetType(other.GetTargetType());
        // Each case casts other to the wrapper class paired with that kind and widens its value to
        // ulong. If other is not that class, the cast throws InvalidCastException.
        switch (other.GetKind())
        {
            case Enums.COM_Variant_VARTYPE.VARTYPE_I4:
                {
                    this.SetValue((ulong)System.Convert.ToByte(((BoolValueOption)other).Value()));
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_ERROR:
                {
                    this.SetValue((ulong)((ByteVariant)other).ByteValue());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_UI4:
                {
                    this.SetValue((ulong)((DoubleSource)other).bclk());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_I2:
                {
                    this.SetValue((ulong)((IntegerValue)other).Value());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_UI1:
                {
                    this.SetValue((ulong)((SignedByteValue)other).GetValue5());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_UI2:
                {
                    this.SetValue((ulong)((UInt16Value)other).GetValue10());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_I1:
                {
                    this.SetValue((ulong)((UIntValue)other).Value());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_DATE:
                {
                    this.SetValue((ulong)((LongValue)other).GetValue4());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_UI8:
                {
                    // Another UnsignedLongValue is copied without any conversion.
                    this.SetValue(((UnsignedLongValue)other).GetValue7());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_DECIMAL:
                {
                    // These two cases use Convert.ToUInt64, which rounds fractional values and
                    // throws OverflowException when out of range, unlike the plain casts in the
                    // other cases.
                    this.SetValue(System.Convert.ToUInt64((object)((EnumWrapper)other).raa()));
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_R8:
                {
                    this.SetValue(System.Convert.ToUInt64(((ValueHolder7)other).GetValue8()));
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_INT:
                {
                    // The handle is read as a signed 64-bit value before being cast to ulong.
                    this.SetValue((ulong)((HandleValue)other).GetHandle().ToInt64());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_UINT:
                {
                    this.SetValue(((NativeUnsignedValue)other).GetValue3().ToUInt64());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_BSTR:
                {
                    this.SetValue((ulong)((FloatValue)other).GetValue9());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_BOOL:
                {
                    this.SetValue((ulong)((NumberValue)other).GetValue11());
                    break;
                }
            case Enums.COM_Variant_VARTYPE.VARTYPE_ARRAY:
            case Enums.COM_Variant_VARTYPE.VARTYPE_BYREF:
            case Enums.COM_Variant_VARTYPE.VARTYPE_CARRAY:
            case Enums.COM_Variant_VARTYPE.VARTYPE_CLSID:
            case Enums.COM_Variant_VARTYPE.VARTYPE_CY:
            case Enums.COM_Variant_VARTYPE.VARTYPE_DISPATCH:
            case Enums.COM_Variant_VARTYPE.VARTYPE_EMPTY:
            case Enums.COM_Variant_VARTYPE.VARTYPE_FILETIME:
            case Enums.COM_Variant_VARTYPE.VARTYPE_NULL:
            case Enums.COM_Variant_VARTYPE.VARTYPE_PTR:
            case Enums.COM_Variant_VARTYPE.VARTYPE_R4:
            case Enums.COM_Variant_VARTYPE.VARTYPE_RECORD:
            case Enums.COM_Variant_VARTYPE.VARTYPE_RESERVED:
            case Enums.COM_Variant_VARTYPE.VARTYPE_STORAGE:
            case Enums.COM_Variant_VARTYPE.VARTYPE_STORED_OBJECT:
            case Enums.COM_Variant_VARTYPE.VARTYPE_STREAM:
            case Enums.COM_Variant_VARTYPE.VARTYPE_STREAMED_OBJECT:
            case Enums.COM_Variant_VARTYPE.VARTYPE_UNKNOWN:
            default:
                {
                    // All remaining kinds, listed or not, throw ArgumentOutOfRangeException
                    // without changing the stored value.
                    throw new ArgumentOutOfRangeException();
                }
        }
        return this;
    }
}
