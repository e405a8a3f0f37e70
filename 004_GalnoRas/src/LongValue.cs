/*
 * Wraps a 64-bit signed integer in the ValueWrapper hierarchy and converts incoming values of
 * other kinds to long. SetValue(object) and Merge both funnel into SetValue(long), and Merge also
 * takes over the other wrapper's target type.
 */
using System;

internal sealed partial class LongValue : ValueWrapper
{
    public LongValue(long value) : this()
    {
        this.value = value;
    }

    public long GetValue4()
    {
        return this.value;
    }

    public void SetValue(long value)
    {
        this.value = value;
    }

    public override object GetValue()
    {
        return this.GetValue4();
    }

    public override void SetValue(object value)
    {
        // ulong, float and double are cast directly because Convert.ToInt64 throws
        // OverflowException for a ulong above long.MaxValue and rounds floating values. The casts
        // instead wrap or truncate, so 2.7 becomes 2 and, in the default unchecked context,
        // ulong.MaxValue becomes -1.
        if (value is ulong)
        {
            this.SetValue((long)((ulong)value));
            return;
        }
        if (value is float)
        {
            this.SetValue((long)((float)value));
            return;
        }
        if (value is double)
        {
            this.SetValue((long)((double)value));
            return;
        }
        // All other types go through Convert.ToInt64, which returns 0 for null, parses strings and
        // rounds decimals to the nearest integer, ties to even.
        this.SetValue(Convert.ToInt64(value));
    }

    public override ValueWrapper Clone()
    {
        LongValue clone = new LongValue();
        clone.SetValue(this.value);
        clone.SetTargetType(this.GetTargetType());
        return clone;
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        // Mutates and returns this wrapper: the target type is copied from other first, then
        // other's value is converted according to its kind. Boolean gives 1 or 0, and any kind not
        // listed throws ArgumentOutOfRangeException.
        this.SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case ValueKind.Boolean:
                this.SetValue((long)Convert.ToByte(((BoolValueOption)other).Value()));
                break;
            case ValueKind.Byte:
                this.SetValue((long)((ByteVariant)other).ByteValue());
                break;
            // Double, Single and Number values are truncated toward zero by the cast, so -3.9
            // becomes -3.
            case ValueKind.Double:
                this.SetValue((long)((DoubleSource)other).GetDouble());
                break;
            case ValueKind.Int32:
                this.SetValue((long)((IntegerValue)other).Value());
                break;
            case ValueKind.SByte:
                this.SetValue((long)((SignedByteValue)other).GetValue5());
                break;
            case ValueKind.UInt16:
                this.SetValue((long)((UInt16Value)other).GetValue10());
                break;
            case ValueKind.UInt32:
                this.SetValue((long)((UIntValue)other).Value());
                break;
            case ValueKind.Int64:
                this.SetValue(((LongValue)other).GetValue4());
                break;
            case ValueKind.UInt64:
                this.SetValue((long)((UnsignedLongValue)other).GetValue7());
                break;
            case ValueKind.Enum:
                this.SetValue(Convert.ToInt64(((EnumWrapper)other).GetEnumValue()));
                break;
            case ValueKind.Object:
                this.SetValue(Convert.ToInt64(((ValueHolder7)other).GetValue8()));
                break;
            case ValueKind.IntPtr:
                this.SetValue((long)((HandleValue)other).GetHandle());
                break;
            case ValueKind.UIntPtr:
                this.SetValue((long)(ulong)((NativeUnsignedValue)other).GetValue3());
                break;
            case ValueKind.Single:
                this.SetValue((long)((FloatValue)other).GetValue9());
                break;
            case ValueKind.Number:
                this.SetValue((long)((NumberValue)other).GetValue11());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    private long value;
}
