using System;

internal sealed class HandleValue : ValueWrapper
{
    private IntPtr handle;

    public IntPtr GetHandle()
    {
        return this.handle;
    }

    public void SetHandle(IntPtr value)
    {
        this.handle = value;
    }

    public override ValueWrapper Clone()
    {
        HandleValue copy = new HandleValue();
        copy.SetHandle(this.handle);
        copy.SetTargetType(this.GetTargetType());
        return copy;
    }

    public override object GetValue()
    {
        return this.GetHandle();
    }

    public override void SetValue(object value)
    {
        this.SetHandle((IntPtr)value);
    }

    public override ValueWrapper Merge(ValueWrapper other)
    {
        this.SetTargetType(other.GetTargetType());
        switch (other.GetKind())
        {
            case 0:
                this.SetHandle(((HandleValue)other).GetHandle());
                break;
            case 12:
                this.SetHandle(new IntPtr(((ByteVariant)other).ByteValue()));
                break;
            case 26:
                this.SetHandle(new IntPtr((int)((DoubleSource)other).GetDoubleValue()));
                break;
            case 1:
                this.SetHandle(new IntPtr(((IntegerValue)other).Value()));
                break;
            case 17:
                this.SetHandle(new IntPtr(((SignedByteValue)other).GetValue5()));
                break;
            case 16:
                this.SetHandle(new IntPtr(((UInt16Value)other).GetValue10()));
                break;
            case 3:
                this.SetHandle(new IntPtr((long)((UIntValue)other).Value()));
                break;
            case 13:
                this.SetHandle(new IntPtr(((LongValue)other).GetValue4()));
                break;
            case 14:
                this.SetHandle(new IntPtr((long)((UnsignedLongValue)other).GetValue7()));
                break;
            case 7:
                this.SetHandle((IntPtr)((ValueHolder7)other).GetValue8());
                break;
            case 22:
                this.SetHandle(new IntPtr((long)((FloatValue)other).GetValue9()));
                break;
            case 19:
                this.SetHandle(new IntPtr(Convert.ToInt64(((EnumWrapper)other).GetEnumValue())));
                break;
            case 8:
                this.SetHandle(new IntPtr((long)((NumberValue)other).GetValue11()));
                break;
            case 21:
                NativeIntValue nativeValue = (NativeIntValue)other;
                this.SetHandle(nativeValue.GetNativeValue());
                break;
            case 2:
            case 4:
            case 5:
            case 6:
            case 9:
            case 10:
            case 11:
            case 15:
            case 18:
            case 20:
            case 23:
            case 24:
            case 25:
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
