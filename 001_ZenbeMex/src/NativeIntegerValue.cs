/*
 * Datum of kind 20 holding a nuint. Clone copies both value and tag into a new instance. Merge
 * adopts another datum's tag and converts that datum's value according to its kind, throwing for
 * any kind not listed.
 */
using System;

internal sealed class NativeIntegerValue : Datum
{
    private nuint value;

    public NativeIntegerValue() : base(20)
    {
    }

    public nuint GetValue3()
    {
        return value;
    }

    public void SetValue(nuint newValue)
    {
        value = newValue;
    }

    public override Datum Clone()
    {
        NativeIntegerValue copy = new NativeIntegerValue();
        copy.SetValue(value);
        copy.SetTag(GetTag());
        return copy;
    }

    public override object GetValue()
    {
        return GetValue3();
    }

    public override void SetValue(object newValue)
    {
        // Unboxing demands exactly a boxed nuint; a boxed int or ulong throws
        // InvalidCastException.
        SetValue((nuint)newValue);
    }

    public override Datum Merge(Datum other)
    {
        // The tag is taken before the kind is checked, so an unsupported kind throws after the tag
        // has already changed.
        SetTag(other.GetTag());
        switch (other.GetKind())
        {
            case 20:
                SetValue(((NativeIntegerValue)other).GetValue3());
                break;
            case 12:
                // In the default unchecked context, signed values wrap rather than fail. Int16 -1
                // becomes 4294967295 through uint, and SByte -1 becomes 18446744073709551615
                // through ulong, which a 32-bit nuint then truncates.
                SetValue((nuint)(uint)((Int16Variant)other).GetInt16());
                break;
            case 1:
                SetValue((nuint)(ulong)((SByteVariant)other).GetSByte());
                break;
            case 16:
                SetValue((nuint)(uint)((UInt16Variant)other).GetUInt16());
                break;
            case 3:
                SetValue((nuint)((SingleVariant)other).GetSingle());
                break;
            case 13:
                // The decimal-to-ulong conversion throws OverflowException for negative or too
                // large values, whatever the context.
                SetValue((nuint)(ulong)((DecimsytaFennt)other).GetDecimal());
                break;
            case 14:
                SetValue((nuint)((UInt64Value)other).GetValue2());
                break;
            case 7:
                SetValue((nuint)((ArrayReference)other).GetAddress());
                break;
            case 22:
                SetValue((nuint)(ulong)((DateTimeVariant)other).GetTicks());
                break;
            case 19:
                SetValue((nuint)Convert.ToUInt64(((EnumValueWrapper)other).GetEnum()));
                break;
            case 8:
                SetValue((nuint)(ulong)((CharVariant)other).GetChar());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
