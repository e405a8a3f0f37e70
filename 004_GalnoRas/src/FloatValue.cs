/*
 * Holds a single float behind the ValueWrapper interface and converts other wrappers into it.
 * Merge picks a cast from the other wrapper's kind code, overwrites this instance's value and
 * target type in place and returns the same instance, while Clone builds an independent copy with
 * the same value and target type.
 */
using System;

internal sealed class FloatValue : ValueWrapper
{
    private float _value;

    public float GetValue9()
    {
        return this._value;
    }

    public void SetValue(float value)
    {
        this._value = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue()
    {
        return this.GetValue9();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object value)
    {
        // Convert.ToSingle turns a null object into 0 and parses strings using the current
        // culture.
        this.SetValue(Convert.ToSingle(value));
    }

    public override ValueWrapper Clone()
    {
        FloatValue copy = new FloatValue();
        copy.SetValue(this._value);
        copy.SetTargetType(this.GetTargetType());
        return copy;
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is copied from other before the switch, so an unsupported kind still
        // changes it before the exception is thrown.
        this.SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case 22:
                SetValue(((FloatValue)other).GetValue9());
                break;
            // Wide sources are narrowed to float and keep only about seven significant digits, so
            // a long of 16777217 becomes 16777216.
            case 26:
                SetValue((float)((DoubleSource)other).GetDoubleValue());
                break;
            case 12:
                SetValue((float)((ByteVariant)other).ByteValue());
                break;
            case 1:
                SetValue((float)((IntegerValue)other).Value());
                break;
            case 13:
                SetValue((float)((LongValue)other).GetValue4());
                break;
            case 17:
                SetValue((float)((SignedByteValue)other).GetValue5());
                break;
            case 16:
                SetValue((float)((UInt16Value)other).GetValue10());
                break;
            case 3:
                SetValue((float)((UIntValue)other).Value());
                break;
            case 14:
                SetValue((float)((UnsignedLongValue)other).GetValue7());
                break;
            case 8:
                SetValue((float)((NumberValue)other).GetValue11());
                break;
            case 19:
                SetValue(Convert.ToSingle((object)((EnumWrapper)other).GetEnumValue()));
                break;
            case 7:
                SetValue(Convert.ToSingle(((ValueHolder7)other).GetValue8()));
                break;
            // Each case only casts, so every kind code must belong to the concrete type named in
            // its branch or an InvalidCastException follows.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
