/*
 * ValueWrapper holding a ushort. SetValue(object) unboxes known numeric types to their exact type
 * before narrowing and falls back to Convert.ToUInt16 for the rest. Merge copies the other
 * wrapper's target type, then converts its value according to GetKind. Clone copies both the value
 * and the target type.
 */
using System;

internal sealed class UInt16Value : ValueWrapper
{
    private ushort value;

    public ushort GetValue10()
    {
        return this.value;
    }

    public void SetValue(ushort value)
    {
        this.value = value;
    }

    public override object GetValue()
    {
        return this.GetValue10();
    }

    public override void SetValue(object value)
    {
        // Each box must be unboxed to its exact type first, since casting a boxed int straight to
        // ushort throws InvalidCastException. In the default unchecked context these casts
        // truncate, so int 70000 becomes 4464 and -1 becomes 65535.
        if (value is short)
        {
            this.SetValue((ushort)(short)value);
            return;
        }
        if (value is int)
        {
            this.SetValue((ushort)(int)value);
            return;
        }
        if (value is long)
        {
            this.SetValue((ushort)(long)value);
            return;
        }
        if (value is uint)
        {
            this.SetValue((ushort)(uint)value);
            return;
        }
        if (value is ulong)
        {
            this.SetValue((ushort)(ulong)value);
            return;
        }
        // Float and double drop the fraction toward zero, so 3.9 becomes 3.
        if (value is float)
        {
            this.SetValue((ushort)(float)value);
            return;
        }
        if (value is double)
        {
            this.SetValue((ushort)(double)value);
            return;
        }
        // Remaining types, such as byte, bool, decimal, string or a boxed ushort, go through
        // Convert, which throws OverflowException when out of range instead of wrapping and
        // returns 0 for null.
        this.SetValue(Convert.ToUInt16(value));
    }

    public override ValueWrapper Clone()
    {
        UInt16Value copy = new UInt16Value();
        copy.SetValue(this.value);
        copy.SetTargetType(this.GetTargetType());
        return copy;
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is taken from other before the value, so it has already changed if the
        // switch throws.
        this.SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case ValueKind.Boolean:
                // true becomes 1 and false becomes 0.
                this.SetValue(Convert.ToUInt16(((BoolValueOption)other).Value()));
                break;
            case ValueKind.Byte:
                this.SetValue((ushort)((ByteVariant)other).ByteValue());
                break;
            case ValueKind.Real:
                this.SetValue((ushort)((DoubleSource)other).GetDouble());
                break;
            case ValueKind.Int32:
                this.SetValue((ushort)((IntegerValue)other).Value());
                break;
            case ValueKind.SByte:
                this.SetValue((ushort)((SignedByteValue)other).GetValue5());
                break;
            case ValueKind.UInt16:
                this.SetValue(((UInt16Value)other).GetValue10());
                break;
            case ValueKind.UInt32:
                this.SetValue((ushort)((UIntValue)other).Value());
                break;
            case ValueKind.Int64:
                this.SetValue((ushort)((LongValue)other).GetValue4());
                break;
            case ValueKind.UInt64:
                this.SetValue((ushort)((UnsignedLongValue)other).GetValue7());
                break;
            case ValueKind.Enum:
                this.SetValue(Convert.ToUInt16(((EnumWrapper)other).GetEnumValue()));
                break;
            case ValueKind.Object:
                this.SetValue(Convert.ToUInt16(((ValueHolder7)other).GetValue8()));
                break;
            case ValueKind.Handle:
                // Handles are narrowed through int and unsigned handles through uint before
                // reaching ushort.
                this.SetValue((ushort)(int)((HandleValue)other).GetHandle());
                break;
            case ValueKind.UnsignedHandle:
                this.SetValue((ushort)(uint)((NativeUnsignedValue)other).GetValue3());
                break;
            case ValueKind.Single:
                this.SetValue((ushort)((FloatValue)other).GetValue9());
                break;
            case ValueKind.Double:
                this.SetValue((ushort)((NumberValue)other).GetValue11());
                break;
            default:
                // An unlisted kind throws after the target type has already been overwritten.
                throw new ArgumentOutOfRangeException();
        }
        // The merge mutates and returns this instance rather than a new wrapper.
        return this;
    }
}
