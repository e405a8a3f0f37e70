/*
 * Stores a value node's number as a uint. SetValue3 takes a boxed number and narrows it to uint.
 * CopyFrom reads another ValueNode by its QuirkyValueKind, casts it to the matching subclass and
 * converts that value, after first copying what source.lta() returns through dsa. Clone builds a
 * new instance with the same number and the same lta value.
 */
using System;
internal sealed class UnsignedIntegerValue : ValueNode
{
    private uint number;
    public UnsignedIntegerValue() : base(3) { }
    public uint GetValue()
    {
        return number;
    }
    public void SetValue(uint value)
    {
        number = value;
    }
    public override object Value21()
    {
        return GetValue();
    }
    public override void SetValue3(object value)
    {
        // The float and double casts drop the fraction, so 2.9 becomes 2, and the integer casts
        // keep only the low 32 bits in an unchecked context.
        if (value is short shortValue)
        {
            SetValue((uint) shortValue);
            return;
        }
        if (value is int intValue)
        {
            SetValue((uint) intValue);
            return;
        }
        if (value is long longValue)
        {
            SetValue((uint) longValue);
            return;
        }
        if (value is ulong ulongValue)
        {
            SetValue((uint) ulongValue);
            return;
        }
        if (value is float floatValue)
        {
            SetValue((uint) floatValue);
            return;
        }
        if (value is double doubleValue)
        {
            SetValue((uint) doubleValue);
            return;
        }
        // Any other type goes through Convert.ToUInt32, which rounds instead of truncating and
        // throws OverflowException outside the uint range. A decimal 2.5 becomes 2 by
        // round-to-even, and null becomes 0.
        SetValue(Convert.ToUInt32(value));
    }
    public override ValueNode Clone()
    {
        UnsignedIntegerValue clone = new UnsignedIntegerValue();
        clone.SetValue(number);
        clone.dsa(lta());
        return clone;
    }
    public override ValueNode CopyFrom(ValueNode source)
    {
        // The lta value is copied before the switch, so it has already changed if the kind is
        // unknown and the method throws.
        dsa(source.lta());
        // Each case casts the source to one subclass, so a source whose kind and class disagree
        // throws InvalidCastException.
        switch (source.dsa())
        {
            case QuirkyValueKind.COLOR:
                // This value passes through Convert.ToByte first, so the stored result is at most
                // 255.
                this.SetValue((uint) Convert.ToByte(((BooleanAttribute) source).dja()));
                break;
            case QuirkyValueKind.INTEGER:
                this.SetValue(((ByteValue) source).GetNumber());
                break;
            case QuirkyValueKind.FONT_STRETCH:
                this.SetValue((uint) ((Int16Value) source).GetValue());
                break;
            case QuirkyValueKind.BORDER_STYLE:
                this.SetValue((uint) ((SizeHolder) source).ftc());
                break;
            case QuirkyValueKind.UNICODE_RANGE:
                this.SetValue((uint) ((SByteValue) source).GetValue());
                break;
            case QuirkyValueKind.INTEGER_PAIR:
                this.SetValue((uint) ((UInt16Variant) source).GetValue());
                break;
            case QuirkyValueKind.SPECIFIED_INTEGER:
                this.SetValue(((UnsignedIntegerValue) source).GetValue());
                break;
            case QuirkyValueKind.SIZE:
                this.SetValue((uint) ((Int64Variant) source).GetValue());
                break;
            case QuirkyValueKind.RATIO:
                this.SetValue((uint) ((UlongValue) source).GetValue());
                break;
            case QuirkyValueKind.QUIRKY_INTEGER:
                this.SetValue(Convert.ToUInt32(((EnumProperty) source).bks()));
                break;
            case QuirkyValueKind.BORDER_WIDTH:
                this.SetValue(Convert.ToUInt32(((ObjectValue) source).GetValue()));
                break;
            case QuirkyValueKind.BORDER_IMAGE_SLICE:
                this.SetValue((uint) (int) ((HandleValueNode) source).GetHandle());
                break;
            case QuirkyValueKind.UINTPTR:
                this.SetValue((uint) ((NumericValue) source).Value2());
                break;
            case QuirkyValueKind.CSS_COMPOSITE_FUNCTION:
                this.SetValue((uint) ((FloatPropertyValue) source).Value20());
                break;
            case QuirkyValueKind.CSS_COMPOSITE_CLASS:
                this.SetValue((uint) ((NumberValue) source).GetNumber());
                break;
            // Kinds without a case here throw ArgumentOutOfRangeException without a parameter
            // name.
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Returns this instance, the one that was changed, rather than a new node.
        return this;
    }
}
