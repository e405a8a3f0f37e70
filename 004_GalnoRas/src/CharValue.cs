/*
 * Holds one char in the ValueWrapper hierarchy and converts other wrapper kinds into it. Merge
 * reads the right-hand wrapper's numeric kind code, casts the wrapper to the matching concrete
 * class, converts its value to a char and adopts its target type. Clone copies both the char and
 * the target type into a new instance.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CharValue : ValueWrapper
{
    private char value;

    public char GetCharValue()
    {
        return this.value;
    }

    public void SetCharValue(char value)
    {
        this.value = value;
    }

    [SpecialName]
    public override object GetValue()
    {
        return this.GetCharValue();
    }

    [SpecialName]
    public override void SetValue(object rhs)
    {
        // Convert.ToChar throws for objects it cannot turn into a char, so a bad value leaves the
        // stored char unchanged.
        this.SetCharValue(Convert.ToChar(rhs));
    }

    public override ValueWrapper Merge(ValueWrapper rhs)
    {
        // The target type is copied before the switch, so an unlisted kind still leaves this
        // object holding the right-hand target type when the exception is raised.
        this.SetTargetType(rhs.GetTargetType());
        // Each case code must match the concrete class of rhs, otherwise the cast inside that case
        // throws InvalidCastException.
        switch ((int)rhs.GetKind())
        {
            case 15:
                this.SetCharValue(Convert.ToChar(((BoolValueOption)rhs).Value()));
                break;
            case 1:
                // In an unchecked context an explicit cast to char keeps only the low 16 bits, so
                // the integer 65601 becomes 65, which is 'A'.
                this.SetCharValue((char)((IntegerValue)rhs).Value());
                break;
            case 13:
                this.SetCharValue((char)((LongValue)rhs).GetValue4());
                break;
            case 26:
                this.SetCharValue((char)((DoubleSource)rhs).bclk());
                break;
            case 3:
                this.SetCharValue((char)((UIntValue)rhs).Value());
                break;
            case 14:
                this.SetCharValue((char)((UnsignedLongValue)rhs).GetValue7());
                break;
            case 16:
                this.SetCharValue((char)((UInt16Value)rhs).GetValue10());
                break;
            case 0:
                this.SetCharValue((char)(int)(IntPtr)((HandleValue)rhs).GetHandle());
                break;
            case 20:
                this.SetCharValue((char)(uint)(UIntPtr)((NativeUnsignedValue)rhs).GetValue3());
                break;
            case 7:
                this.SetCharValue(Convert.ToChar(((ValueHolder7)rhs).GetValue8()));
                break;
            case 17:
                this.SetCharValue((char)((SignedByteValue)rhs).GetValue5());
                break;
            case 12:
                this.SetCharValue((char)((ByteVariant)rhs).ByteValue());
                break;
            case 6:
                this.SetCharValue(((CharValue)rhs).GetCharValue());
                break;
            case 19:
                this.SetCharValue(Convert.ToChar((object)((EnumWrapper)rhs).raa()));
                break;
            default:
                // Any kind code not listed here raises this exception without changing the stored
                // char.
                throw new ArgumentOutOfRangeException();
        }
        // Merge returns this same instance rather than a copy.
        return this;
    }

    public override ValueWrapper Clone()
    {
        CharValue clone = new CharValue();
        clone.SetCharValue(this.value);
        clone.SetTargetType(this.GetTargetType());
        return clone;
    }
}
