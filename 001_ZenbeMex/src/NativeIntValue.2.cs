/*
 * Holds a native-sized integer as a datum that can be cloned, boxed and merged from other datum
 * kinds. Merge copies the other datum's tag, then converts that datum's value to nint according to
 * its kind.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class NativeIntValue : Datum
{
    private nint pointer;

    public NativeIntValue() : base(0)
    {
    }

    public nint Pointer()
    {
        return this.pointer;
    }

    public void SetPointer(nint value)
    {
        this.pointer = value;
    }

    /// <summary>
    /// The copy gets both the pointer and the tag, so it matches this value.
    /// </summary>
    public override Datum Clone()
    {
        NativeIntValue copy = new NativeIntValue();
        copy.SetPointer(this.pointer);
        copy.SetTag(this.GetTag());
        return copy;
    }

    [SpecialName]
    public override object GetValue()
    {
        return this.Pointer();
    }

    [SpecialName]
    public override void SetValue(object value)
    {
        // Unboxing needs a boxed nint exactly, so a boxed int or long makes the cast throw.
        this.SetPointer((nint)value);
    }

    public override Datum Merge(Datum other)
    {
        // The tag is copied before the kind is checked, so it changes even when the kind is
        // unsupported and the switch throws.
        this.SetTag(other.GetTag());
        switch (other.GetKind())
        {
            case 0:
                this.SetPointer(((NativeIntValue)other).Pointer());
                break;
            case 12:
                // Signed kinds are sign-extended, so a short -1 gives a pointer of -1. Unsigned
                // 16-bit and char values are zero-extended.
                this.SetPointer((IntPtr)(int)((Int16Variant)other).GetInt16());
                break;
            case 26:
                // Converted through long, so all 64 bits are kept on a 64-bit process.
                this.SetPointer((IntPtr)(long)((Int64Variant)other).GetInt64());
                break;
            case 1:
                this.SetPointer((IntPtr)((SByteVariant)other).GetSByte());
                break;
            case 17:
                this.SetPointer((IntPtr)(int)((Int32Variant)other).GetInt32());
                break;
            case 16:
                this.SetPointer((IntPtr)(int)((UInt16Variant)other).GetUInt16());
                break;
            case 3:
                // The cast to long truncates the float toward zero, so 2.9f gives 2.
                this.SetPointer((IntPtr)(long)((SingleVariant)other).GetSingle());
                break;
            case 13:
                this.SetPointer((IntPtr)((DecimsytaFennt)other).GetRawValue());
                break;
            case 14:
                this.SetPointer((IntPtr)(long)((UInt64Value)other).GetValue2());
                break;
            case 7:
                this.SetPointer((nint)((ArrayReference)other).GetAddress());
                break;
            case 22:
                this.SetPointer((IntPtr)(long)((DateTimeVariant)other).GetTicks());
                break;
            case 19:
                // The boxed enum value is widened to long through Convert.ToInt64, whatever its
                // underlying type.
                this.SetPointer(new IntPtr(Convert.ToInt64(((EnumValueWrapper)other).GetEnumValue())));
                break;
            case 8:
                this.SetPointer((IntPtr)(long)((CharVariant)other).GetChar());
                break;
            case 21:
                this.SetPointer(((PointerVariant)other).GetPointer());
                break;
            // Any kind not listed here throws and leaves the pointer unchanged.
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
