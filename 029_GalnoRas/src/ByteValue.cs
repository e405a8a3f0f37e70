/*
 * Stores one byte as a ValueNode of kind 12, and converts other values and other nodes into it.
 * SetValue3 takes boxed values and uses casts for numeric types, then Convert for the rest.
 * CopyFrom dispatches on the source node's kind code to read each node type's own accessor.
 */
using System;

internal sealed class ByteValue : ValueNode
{
    private byte number;

    public ByteValue() : base(12)
    {
    }

    public byte GetNumber()
    {
        return number;
    }

    public void SetNumber(byte value)
    {
        number = value;
    }

    /// <summary>
    /// The copy gets the same number and tag; nothing else is carried over.
    /// </summary>
    public override ValueNode Clone()
    {
        var copy = new ByteValue();
        copy.SetNumber(number);
        copy.SetTag(GetTag());
        return copy;
    }

    public override object Value21()
    {
        return GetNumber();
    }

    public override void SetValue3(object value)
    {
        // Integer casts keep the low 8 bits in an unchecked context, so int 300 becomes 44 and -1
        // becomes 255.
        if (value is short shortValue)
        {
            SetNumber((byte)shortValue);
            return;
        }

        if (value is int intValue)
        {
            SetNumber((byte)intValue);
            return;
        }

        if (value is long longValue)
        {
            SetNumber((byte)longValue);
            return;
        }

        if (value is ushort ushortValue)
        {
            SetNumber((byte)ushortValue);
            return;
        }

        if (value is uint uintValue)
        {
            SetNumber((byte)uintValue);
            return;
        }

        if (value is ulong ulongValue)
        {
            SetNumber((byte)ulongValue);
            return;
        }

        if (value is float floatValue)
        {
            SetNumber((byte)floatValue);
            return;
        }

        if (value is double doubleValue)
        {
            SetNumber((byte)doubleValue);
            return;
        }

        // Other types go through Convert.ToByte. A null value gives 0, and strings or values
        // outside 0–255 may throw.
        SetNumber(Convert.ToByte(value));
    }

    public override ValueNode CopyFrom(ValueNode source)
    {
        // The tag is copied before the kind switch, so a source of an unsupported kind still
        // overwrites the tag before the exception is thrown.
        SetTag(source.GetTag());
        switch (source.GetKind())
        {
            case 15:
                // A boolean node becomes 1 when enabled, otherwise 0.
                SetNumber(Convert.ToByte(((BooleanAttribute)source).Enabled()));
                break;
            case 12:
                SetNumber(((ByteValue)source).GetNumber());
                break;
            case 26:
                SetNumber((byte)((Int16Value)source).GetValue());
                break;
            case 1:
                SetNumber((byte)((SizeHolder)source).GetSize());
                break;
            case 13:
                SetNumber((byte)((Int64Variant)source).GetValue());
                break;
            case 17:
                SetNumber((byte)((SByteValue)source).GetValue());
                break;
            case 19:
                SetNumber(Convert.ToByte((object)((EnumProperty)source).GetValue()));
                break;
            case 8:
                SetNumber((byte)((NumberValue)source).GetNumber());
                break;
            case 22:
                SetNumber((byte)((FloatPropertyValue)source).Value20());
                break;
            case 0:
                // The handle is narrowed to int first, then to byte.
                SetNumber((byte)(int)((HandleValueNode)source).GetHandle());
                break;
            case 20:
                SetNumber((byte)(uint)((NumericValue)source).Value2());
                break;
            case 16:
                SetNumber((byte)((UInt16Variant)source).GetValue());
                break;
            case 3:
                SetNumber((byte)((UnsignedIntegerValue)source).GetValue());
                break;
            case 14:
                SetNumber((byte)((UlongValue)source).GetValue());
                break;
            case 7:
                SetNumber(Convert.ToByte(((ObjectValue)source).GetValue()));
                break;
            default:
                // Kinds without a case here are rejected rather than ignored.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
