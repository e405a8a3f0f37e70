/*
 * Variant holding a native-sized integer, with type id 15. Clone copies the value and parent, and
 * ObjectValue boxes and unboxes the value. Assign converts from the variant kinds it lists by
 * TypeId and throws ArgumentOutOfRangeException for any other id.
 */
using System;

/// <summary>
/// Holds a pointer value
/// </summary>
internal sealed class IntPtrVariant : Variant
{
    private nint value;

    public IntPtrVariant()
        : base()
    {
    }

    public nint Value
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }

    public override Variant Clone()
    {
        IntPtrVariant clone = new IntPtrVariant();
        clone.Value = this.value;
        clone.SetParent(GetParent());
        return clone;
    }

    public override object ObjectValue
    {
        get
        {
            return Value;
        }
        set
        {
            // Unboxing needs a boxed nint; a boxed int or long throws InvalidCastException.
            Value = (nint)value;
        }
    }
    
    public override int TypeId
    {
        get
        {
            return 15;
        }
    }

    public override Variant Assign(Variant source)
    {
        // The parent is copied before converting, so it has already changed if a conversion below
        // throws.
        this.SetParent(source.GetParent());
        int valueType = source.TypeId;
        switch (valueType)
        {
            case 15:
                this.Value = ((IntPtrVariant)source).Value;
                break;
            case 10:
                this.Value = (IntPtr)(int)((ByteVariant)source).ByteValue;
                break;
            case 13:
                this.Value = (IntPtr)(int)((ShortValue)source).Value;
                break;
            case 8:
                this.Value = (IntPtr)((IntegerVariant)source).Value;
                break;
            case 4:
                this.Value = (IntPtr)(int)((SByteWrapper)source).Value;
                break;
            case 20:
                this.Value = (IntPtr)(int)((UShortValue)source).Value;
                break;
            case 2:
                // Going through long keeps a uint above int.MaxValue positive, e.g. 3,000,000,000
                // stays 3000000000 in a 64-bit process.
                this.Value = (IntPtr)(long)((UIntValue)source).GetValue();
                break;
            case 7:
                this.Value = (IntPtr)((LongValue)source).Value;
                break;
            case 11:
                // In an unchecked context, ulong to long wraps, so values above long.MaxValue
                // become negative.
                this.Value = (IntPtr)(long)((UInt64Value)source).Value;
                break;
            case 5:
                this.Value = (nint)((ObjectValue)source).Value;
                break;
            case 21:
                // Float and double values are truncated toward zero, e.g. 2.9 becomes 2.
                this.Value = (IntPtr)(long)((FloatValue)source).GetValue();
                break;
            case 22:
                this.Value = new IntPtr(Convert.ToInt64(((EnumValueHolder)source).Value3()));
                break;
            case 12:
                this.Value = (IntPtr)(long)((DoubleValue)source).Value;
                break;
            case 17:
                this.Value = ((MethodValue)source).FunctionPointer;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
