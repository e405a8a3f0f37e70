/*
 * Wraps a native-sized integer in the Copyable value hierarchy. Clone builds a new instance with
 * the same value and copied attributes, and GetBoxedValue exposes the value as an object. CopyFrom
 * takes attributes and value from another Copyable and picks the conversion from the source's type
 * code.
 */
using System;

sealed class NativeIntValue : Copyable
{
    nint _value;

    public NativeIntValue() : base(0)
    {
    }

    public nint GetValue()
    {
        return _value;
    }

    public void SetValue(nint value)
    {
        _value = value;
    }

    public override Copyable Clone()
    {
        NativeIntValue retObj = new NativeIntValue();
        retObj.SetValue(_value);
        retObj.CloneAttr(MyClone());
        return retObj;
    }

    public override object GetBoxedValue
    {
        get
        {
            return this.GetValue();
        }
        set
        {
            // The unboxing cast needs a boxed nint; any other boxed type throws
            // InvalidCastException.
            this.SetValue((nint)value);
        }
    }

    public override Copyable CopyFrom(Copyable value)
    {
        // Attributes are copied before the type check, so an unsupported source still leaves them
        // copied when the exception is thrown.
        this.CloneAttr(value.MyClone());

        int type = value.Type();

        switch (type)
        {
            case 0:
                this.SetValue(((NativeIntValue)value).GetValue());
                break;
            // Several cases cast through int before widening, while the UInt32Value, UInt64Holder,
            // FloatItem and ByteHolder cases go through long.
            case 12:
                this.SetValue((nint)(int)((IntegerValue)value).GetValue());
                break;
            case 26:
                this.SetValue((nint)(int)((Int32Holder)value).GetValue());
                break;
            case 1:
                this.SetValue((nint)((NativeValueByte)value).GetValue());
                break;
            case 17:
                this.SetValue((nint)(int)((Int16Holder)value).GetValue());
                break;
            case 16:
                this.SetValue((nint)(int)((UInt16Holder)value).GetValue());
                break;
            case 3:
                this.SetValue((nint)(long)((UInt32Value)value).GetValue());
                break;
            case 13:
                this.SetValue((nint)((NativeValueShort)value).GetValue());
                break;
            case 14:
                this.SetValue((nint)(long)((UInt64Holder)value).GetValue());
                break;
            case 7:
                this.SetValue((nint)((ArrayHolder)value).GetValue());
                break;
            case 22:
                // The long cast drops any fraction, so 3.9 becomes 3.
                this.SetValue((nint)(long)((FloatItem)value).GetValue());
                break;
            case 19:
                this.SetValue(new IntPtr(Convert.ToInt64(((ConvertibleValue)value).GetValue())));
                break;
            case 8:
                this.SetValue((nint)(long)((ByteHolder)value).GetValue());
                break;
            case 21:
                MethodRef methodRef = (MethodRef)value;
                this.SetValue(methodRef.FunctionPointer());
                break;
            // Any type code not listed throws ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
