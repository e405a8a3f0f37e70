/*
 * Wraps one ulong in a Copyable built with base value 14, the case its own CopyFrom matches for a
 * UInt64Holder source. SetBoxed and CopyFrom widen or cast other numeric sources to 64 bits. Clone
 * copies both the value and lfv(), passing the latter to the copy's d.
 */
using System;

internal sealed class UInt64Holder : Copyable
{
    private ulong value;

    public UInt64Holder()
      : base((byte) 14)
    {
    }

    public ulong GetValue() => this.value;

    public void SetValue(ulong value) => this.value = value;

    public override object GetBoxed() => (object) this.GetValue();

    /// <summary>
    /// Negative short, int and long values wrap through the cast, so -1 becomes
    /// 18446744073709551615. The Convert.ToUInt64 fallback also handles uint and ulong, and throws
    /// OverflowException for negatives.
    /// </summary>
    public override void SetBoxed(object value)
    {
        if (value is short num1)
            this.SetValue((ulong) num1);
        else if (value is int num2)
            this.SetValue((ulong) num2);
        else if (value is long num3)
            this.SetValue((ulong) num3);
        else if (value is float num4)
            this.SetValue((ulong) num4);
        else if (value is double num5)
            this.SetValue((ulong) num5);
        else
            this.SetValue(Convert.ToUInt64(value));
    }

    public override Copyable Clone()
    {
        UInt64Holder copy = new UInt64Holder();
        copy.SetValue(this.value);
        copy.d(this.lfv());
        return (Copyable) copy;
    }

    public override Copyable CopyFrom(Copyable source)
    {
        // This is set before the switch, so it stays applied even if the switch throws.
        this.d(source.lfv());
        // Unmatched values throw ArgumentOutOfRangeException, and a source whose class does not
        // match its case throws InvalidCastException.
        switch ((int) source.d())
        {
            case 0:
                // Going through long sign-extends a negative native value before the unsigned
                // cast.
                this.SetValue((ulong) (long) (IntPtr) ((NativeIntValue) source).GetValue());
                break;
            case 1:
                this.SetValue((ulong) ((NativeValueByte) source).d());
                break;
            case 3:
                this.SetValue((ulong) ((UInt32Value) source).GetValue());
                break;
            case 7:
                this.SetValue(Convert.ToUInt64(((ArrayHolder) source).d()));
                break;
            case 8:
                this.SetValue((ulong) ((ByteHolder) source).d());
                break;
            case 12:
                this.SetValue((ulong) ((IntegerValue) source).d());
                break;
            case 13:
                this.SetValue((ulong) ((NativeValueShort) source).d());
                break;
            case 14:
                this.SetValue(((UInt64Holder) source).GetValue());
                break;
            case 15:
                this.SetValue((ulong) Convert.ToByte(((DecimsytaFennt) source).d()));
                break;
            case 16:
                this.SetValue((ulong) ((UInt16Holder) source).GetValue());
                break;
            case 17:
                this.SetValue((ulong) ((Int16Holder) source).d());
                break;
            case 19:
                this.SetValue(Convert.ToUInt64((object) ((ConvertibleValue) source).d()));
                break;
            case 20:
                this.SetValue((ulong) (UIntPtr) ((UIntPtrVariant) source).d());
                break;
            case 22:
                this.SetValue((ulong) ((FloatItem) source).GetValue());
                break;
            case 26:
                this.SetValue((ulong) ((Int32Holder) source).d());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return (Copyable) this;
    }
}
