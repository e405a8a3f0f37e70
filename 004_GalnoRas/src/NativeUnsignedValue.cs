/*
 * Holds a native-sized unsigned integer (UIntPtr) as a ValueWrapper and exposes it both typed and
 * boxed. Clone copies the value together with its target type. Merge reads the other wrapper's
 * kind code, casts it to the matching wrapper class, reads its value, widens or narrows it to
 * UIntPtr and adopts that wrapper's target type.
 */
using System;

internal sealed class NativeUnsignedValue : ValueWrapper
{
    private UIntPtr value;

    public UIntPtr GetValue3() { return this.value; }

    public void SetValue(UIntPtr value) { this.value = value; }

    public override ValueWrapper Clone()
    {
        NativeUnsignedValue result = new NativeUnsignedValue();
        result.SetValue(this.value);
        result.SetTargetType(this.GetTargetType());
        return result;
    }

    public override object GetValue()
    {
        return this.GetValue3();
    }

    /// <summary>
    /// Unboxing needs a boxed UIntPtr: any other boxed type throws InvalidCastException, and null
    /// throws NullReferenceException.
    /// </summary>
    public override void SetValue(object value)
    {
        this.SetValue((UIntPtr)value);
    }

    /// <summary>
    /// Overwrites this instance in place and returns it, rather than building a new wrapper.
    /// </summary>
    public override ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is copied before the switch, so an unsupported kind still changes this
        // instance's target type before ArgumentOutOfRangeException is thrown.
        this.SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case 1: this.SetValue((UIntPtr)(ulong)((IntegerValue)other).Value()); break;
            case 3: this.SetValue((UIntPtr)((UIntValue)other).Value()); break;
            case 7: this.SetValue((UIntPtr)((ValueHolder7)other).GetValue8()); break;
            case 8: this.SetValue((UIntPtr)(ulong)((NumberValue)other).GetValue11()); break;
            case 12: this.SetValue((UIntPtr)(uint)((ByteVariant)other).ByteValue()); break;
            case 13: this.SetValue((UIntPtr)(ulong)((LongValue)other).GetValue4()); break;
            case 14: this.SetValue((UIntPtr)((UnsignedLongValue)other).GetValue7()); break;
            case 16: this.SetValue((UIntPtr)(uint)((UInt16Value)other).GetValue10()); break;
            // Goes through Convert.ToUInt64, which throws on values outside the ulong range
            // instead of wrapping them.
            case 19: this.SetValue(new UIntPtr(Convert.ToUInt64(((EnumWrapper)other).raa()))); break;
            case 20: this.SetValue(((NativeUnsignedValue)other).GetValue3()); break;
            case 22: this.SetValue((UIntPtr)(ulong)((FloatValue)other).GetValue9()); break;
            default: throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
