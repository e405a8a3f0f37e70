/*
 * Holds a float operand and converts other operands into it. Assign reads a type code from the
 * other operand, casts it to the matching concrete class and converts that class's value to float.
 * It also copies the evh value into azl before the switch, so on an unknown code the exception
 * leaves that copied value in place while _value stays unchanged. Clone copies both the float and
 * that value.
 */
using System;

internal sealed class FloatValue : OperandBase
{
    private float _value;

    public float GetFloatValue()
    {
        return _value;
    }

    public void SetFloatValue(float value)
    {
        _value = value;
    }

    public override object GetValue()
    {
        return GetFloatValue();
    }

    public override void SetValue(object value)
    {
        // Convert.ToSingle turns null into 0 and throws when the object cannot be converted.
        SetFloatValue(Convert.ToSingle(value));
    }

    public override OperandBase Clone()
    {
        FloatValue copy = new FloatValue();
        copy.SetFloatValue(_value);
        copy.azl(evh());
        return copy;
    }

    public override OperandBase Assign(OperandBase other)
    {
        this.azl(other.evh());
        // The cast must agree with the type code or an InvalidCastException follows; integers
        // above 2^24 lose precision, so 16777217 becomes 16777216.
        switch (other.azl())
        {
            case 26:
                SetFloatValue((float)((Int16Value)other).GetValue6());
                break;
            case 22:
                SetFloatValue(((FloatValue)other).GetFloatValue());
                break;
            case 12:
                SetFloatValue((float)((ByteValue)other).ByteValue2());
                break;
            case 1:
                SetFloatValue((float)((CountedItem)other).cex());
                break;
            case 13:
                SetFloatValue((float)((Int64Value)other).Value());
                break;
            case 17:
                SetFloatValue((float)((SByteValue)other).GetSByte());
                break;
            case 16:
                SetFloatValue((float)((UInt16Value)other).Value2());
                break;
            case 3:
                SetFloatValue((float)((UnsignedIntValue)other).GetValue4());
                break;
            case 14:
                SetFloatValue((float)((UnsignedLongValue)other).GetValue5());
                break;
            case 8:
                SetFloatValue((float)((FloatCell)other).ccz());
                break;
            case 19:
                // Enum and generic cell values go through Convert.ToSingle on the boxed object,
                // not through a direct cast.
                SetFloatValue(Convert.ToSingle((object)((EnumHolder)other).yr()));
                break;
            case 7:
                SetFloatValue(Convert.ToSingle(((ValueCell)other).GetValue3()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
