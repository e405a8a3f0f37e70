/*
 * Wraps one ushort in a Copyable built with base value 16, the case its own CopyFrom matches for a
 * UInt16Holder source. SetBoxed and CopyFrom narrow other numeric sources to 16 bits, using casts
 * for known types and Convert for the rest. Clone copies the value and passes lfv() to the copy's
 * d.
 */
using System;

internal sealed class UInt16Holder : Copyable
{
    private ushort value;

    public UInt16Holder()
      : base((byte) 16)
    {
    }

    public ushort GetValue() => this.value;

    public void SetValue(ushort value) => this.value = value;

    public override object GetBoxed() => (object) this.GetValue();

    /// <summary>
    /// Integer cases keep only the low 16 bits, so int 70000 becomes 4464 and short -1 becomes
    /// 65535, and float and double are truncated toward zero. The Convert.ToUInt16 fallback also
    /// serves byte, ushort and decimal, and throws OverflowException for out-of-range numbers.
    /// </summary>
    public override void SetBoxed(object value)
    {
        if (value is short num1)
            this.SetValue((ushort) num1);
        else if (value is int num2)
            this.SetValue((ushort) num2);
        else if (value is long num3)
            this.SetValue((ushort) num3);
        else if (value is uint num4)
            this.SetValue((ushort) num4);
        else if (value is ulong num5)
            this.SetValue((ushort) num5);
        else if (value is float num6)
            this.SetValue((ushort) num6);
        else if (value is double num7)
            this.SetValue((ushort) num7);
        else
            this.SetValue(System.Convert.ToUInt16(value));
    }

    public override Copyable Clone()
    {
        UInt16Holder copy = new UInt16Holder();
        copy.SetValue(this.value);
        copy.d(this.lfv());
        return (Copyable) copy;
    }

    public override Copyable CopyFrom(Copyable source)
    {
        // This runs before the switch, so d already has source.lfv() even when an unknown case
        // throws.
        this.d(source.lfv());
        // Each case casts source to the class paired with the value source.d() returns, so a
        // mismatch throws InvalidCastException. Values with no case, such as 2 or 4, throw
        // ArgumentOutOfRangeException.
        switch ((int) source.d())
        {
            case 0:
                this.SetValue((ushort) (int) (IntPtr) ((NativeIntValue) source).GetValue());
                break;
            case 1:
                this.SetValue((ushort) ((NativeValueByte) source).d());
                break;
            case 3:
                this.SetValue((ushort) ((UInt32Value) source).GetValue());
                break;
            case 7:
                this.SetValue((ushort) Convert.ToUInt16(((ArrayHolder) source).d()));
                break;
            case 8:
                this.SetValue((ushort) ((ByteHolder) source).d());
                break;
            case 12:
                this.SetValue((ushort) ((IntegerValue) source).d());
                break;
            case 13:
                this.SetValue((ushort) ((NativeValueShort) source).d());
                break;
            case 14:
                // A UInt64Holder value above 65535 keeps only its low 16 bits.
                this.SetValue((ushort) ((UInt64Holder) source).GetValue());
                break;
            case 15:
                this.SetValue((ushort) Convert.ToByte(((DecimsytaFennt) source).d()));
                break;
            case 16:
                this.SetValue(((UInt16Holder) source).GetValue());
                break;
            case 17:
                this.SetValue((ushort) ((Int16Holder) source).d());
                break;
            case 19:
                this.SetValue(Convert.ToUInt16((object) ((ConvertibleValue) source).d()));
                break;
            case 20:
                this.SetValue((ushort) (uint) (UIntPtr) ((UIntPtrVariant) source).d());
                break;
            case 22:
                this.SetValue((ushort) ((FloatItem) source).GetValue());
                break;
            case 26:
                this.SetValue((ushort) ((Int32Holder) source).d());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return (Copyable) this;
    }
}
