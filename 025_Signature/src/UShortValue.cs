/*
 * Wraps a ushort as a Variant with type id 20. SetValue2 unboxes known numeric types and narrows
 * them with explicit casts; any other input goes through Convert.ToUInt16. Assign first copies the
 * source's style index. It then converts the source's value to ushort according to the source's
 * TypeId, mostly by explicit casts. Clone copies the value and style index into a new instance.
 */
using System;

/// <summary>Variant which holds a ushort value.</summary>
internal sealed class UShortValue : Variant
{
    private ushort uint16Value;

    /// <summary>Gets or sets ushort value.</summary>
    public ushort Value
    {
        get
        {
            return uint16Value;
        }
        set
        {
            uint16Value = value;
        }
    }

    /// <summary>Gets content value.</summary>
    public override object BoxedValue
    {
        get
        {
            return Value;
        }
    }

    /// <summary>Sets content value.</summary>
    /// <param name="value">New value.</param>
    public override void SetValue2(object value)
    {
        // A boxed value must be unboxed as its exact type before narrowing; unboxing an int
        // straight to ushort would throw. The casts are unchecked by default, so (int)-1 becomes
        // 65535 and 70000 becomes 4464.
        if (value is short)
        {
            Value = (ushort)(short)value;
        }
        else  if (value is int)
        {
            Value = (ushort)(int)value;
        }
        else if (value is long)
        {
            Value = (ushort)(long)value;
        }
        else if (value is uint)
        {
            Value = (ushort)(uint)value;
        }
        else if (value is ulong)
        {
            Value = (ushort)(ulong)value;
        }
        else if (value is float)
        {
            // Float and double casts truncate toward zero, so 3.9 becomes 3.
            Value = (ushort)(float)value;
        }
        else if (value is double)
        {
            Value = (ushort)(double)value;
        }
        else
        {
            // Other inputs, including boxed byte, ushort, decimal and strings, are range-checked
            // by Convert.ToUInt16. For example, "70000" throws OverflowException, and null gives
            // 0.
            Value = Convert.ToUInt16(value);
        }
    }

    /// <summary>Clones content.</summary>
    /// <returns>The new <see cref="Variant"/> instance.</returns>
    public override Variant Clone()
    {
        UShortValue cloned = new UShortValue();
        cloned.Value = this.Value;
        cloned.ApplyStyleIndex(this.StyleIndex);
        return cloned;
    }

    /// <summary>Gets type identifier that describes content.</summary>
    public override int TypeId
    {
        get
        {
            return 20;
        }
    }
    
    /// <summary>Copies content from specified parameter.</summary>
    /// <param name="cellContent">Source value.</param>
    public override Variant Assign(Variant cellContent)
    {
        this.ApplyStyleIndex(cellContent.StyleIndex);
        switch (cellContent.TypeId)
        {
            case 19:
                // A boolean maps to 1 or 0.
                this.Value = Convert.ToByte(((BooleanVariant)cellContent).Value);
                break;

            case 10:
                this.Value = ((ByteVariant)cellContent).ByteValue;
                break;

            case 13:
                // Negative shorts wrap around rather than throw: -2 becomes 65534.
                this.Value = (ushort)((ShortValue)cellContent).Value;
                break;

            case 8:
                this.Value = (ushort)((IntegerVariant)cellContent).Value;
                break;

            case 4:
                this.Value = (ushort)((SByteWrapper)cellContent).Value;
                break;

            case 20:
                this.Value = ((UShortValue)cellContent).Value;
                break;

            case 2:
                this.Value = (ushort)((UIntValue)cellContent).GetValue();
                break;

            case 7:
                this.Value = (ushort)((LongValue)cellContent).Value;
                break;

            case 11:
                this.Value = (ushort)((UInt64Value)cellContent).Value;
                break;

            case 22:
                // The enum value goes through Convert.ToUInt16, so out-of-range values throw
                // instead of wrapping as the explicit casts do.
                this.Value = Convert.ToUInt16(((EnumValueHolder)cellContent).Value3());
                break;

            case 5:
                this.Value = Convert.ToUInt16(((ObjectValue)cellContent).Value);
                break;

            case 15:
                // The native integer is narrowed to int first and only then to ushort.
                this.Value = (ushort)(int)((IntPtrVariant)cellContent).Value;
                break;

            case 18:
                this.Value = (ushort)(uint)((NativeUIntValue)cellContent).Value;
                break;

            case 21:
                this.Value = (ushort)((FloatValue)cellContent).GetValue();
                break;

            case 12:
                // Fractions are discarded: 12.7 becomes 12.
                this.Value = (ushort)((DoubleValue)cellContent).Value;
                break;

            default:
                // Unlisted ids throw after the style index has already been applied.
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
