/// <summary>
/// Holds one byte for the typed value framework, registered under type code 12. Assign converts
/// boxed numbers and Resolve converts other ValueAdapter kinds by switching on their codes; both
/// store the result through Value. Clone copies both the byte and the value type.
/// </summary>
internal sealed class ByteValue : ValueAdapter {
    private byte value;

    /// <summary>
    /// Code 12 is the same code that Resolve handles by copying directly from another ByteValue.
    /// </summary>
    public ByteValue()
        : base(12)
    {
    }

    public byte Code() {
        return this.value;
    }

    public void Value(byte value) {
        this.value = value;
    }

    public override ValueAdapter Clone() {
        ByteValue copy = new ByteValue();
        copy.Value(this.value);
        copy.SetValueType(this.GetValueType());
        return copy;
    }

    public override object ToObject() {
        // The boxed result is a byte.
        return (object) this.Code();
    }

    public override void Assign(object value) {
        // Integer casts keep only the low 8 bits, so an int of 300 stores 44.
        if (value is short) {
            this.Value((byte) (short) value);
            return;
        }
        if (value is int) {
            this.Value((byte) (int) value);
            return;
        }
        if (value is long) {
            this.Value((byte) (long) value);
            return;
        }
        if (value is ushort) {
            this.Value((byte) (ushort) value);
            return;
        }
        if (value is uint) {
            this.Value((byte) (uint) value);
            return;
        }
        if (value is ulong) {
            this.Value((byte) (ulong) value);
            return;
        }
        if (value is float) {
            this.Value((byte) (float) value);
            return;
        }
        if (value is double) {
            this.Value((byte) (double) value);
            return;
        }
        // Other types, such as byte, sbyte, decimal, bool or string, go through Convert.ToByte,
        // which throws OverflowException when a number falls outside 0-255.
        this.Value(System.Convert.ToByte(value));
    }

    public override ValueAdapter Resolve(ValueAdapter source) {
        // The value type is copied before the switch, so an unknown code that throws has already
        // changed it.
        this.SetValueType(source.GetValueType());
        // Each case casts source to the class for its code, so a code that doesn't match the
        // object's real class throws InvalidCastException.
        int code = source.Code();
        switch (code) {
            case 0:
                this.Value((byte) (long) ((NativeIntValue) source).Code());
                break;
            case 1:
                this.Value((byte) ((Int32Value) source).Code());
                break;
            case 3:
                this.Value((byte) ((UInt32Value) source).Code());
                break;
            case 7:
                // Cases using Convert.ToByte check the range and can throw, while the plain casts
                // in the other cases truncate silently.
                this.Value(System.Convert.ToByte(((NullValue) source).Code()));
                break;
            case 8:
                this.Value((byte) ((DoubleValue) source).Code());
                break;
            case 12:
                this.Value(((ByteValue) source).Code());
                break;
            case 13:
                this.Value((byte) ((Int64Value) source).Code());
                break;
            case 14:
                this.Value((byte) ((StringValue) source).Code());
                break;
            case 15:
                this.Value(System.Convert.ToByte(((BoolValue) source).Code()));
                break;
            case 16:
                this.Value((byte) ((UShortValue) source).Code());
                break;
            case 17:
                this.Value((byte) ((ULongValue) source).Code());
                break;
            case 19:
                this.Value(System.Convert.ToByte((object) ((EnumValue) source).Code()));
                break;
            case 20:
                this.Value((byte) (ulong) ((NativeUIntValue) source).Code());
                break;
            case 22:
                this.Value((byte) ((CharValue2) source).Code());
                break;
            case 26:
                this.Value((byte) ((ArrayValue2) source).Code());
                break;
            default:
                // Codes without a case, for example 2, throw ArgumentOutOfRangeException.
                throw new System.ArgumentOutOfRangeException();
        }
        // Returning this lets callers chain off the resolved value.
        return (ValueAdapter) this;
    }
}
