/*
 * Variant holding a 32-bit int, with type id 8. The ObjectValue setter and Assign convert from
 * other numeric kinds, some by plain casts and some through Convert, so out-of-range input either
 * wraps or throws depending on the source type. Clone copies the value and the parent.
 */
using System;

/// <summary>
/// Holds an integer value.
/// </summary>
internal sealed class IntegerVariant : Variant
{
    private int value;

    public IntegerVariant()
        : base()
    {
    }

    public int Value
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

    public override object ObjectValue
    {
        get
        {
            return this.Value;
        }
        set
        {
            // The listed types are cast, which truncates fractions and in an unchecked context
            // wraps: 4294967295u becomes -1 and 3.9 becomes 3. Every other type goes through
            // Convert.ToInt32, which rounds to the nearest even number (2.5m becomes 2) and throws
            // OverflowException when the value is out of range.
            if (value is long)
            {
                Value = (int)(long)value;
            }
            else if (value is ushort)
            {
                Value = (int)(ushort)value;
            }
            else if (value is uint)
            {
                Value = (int)(uint)value;
            }
            else if (value is ulong)
            {
                Value = (int)(ulong)value;
            }
            else if (value is float)
            {
                Value = (int)(float)value;
            }
            else if (value is double)
            {
                Value = (int)(double)value;
            }
            else
            {
                Value = Convert.ToInt32(value);
            }
        }
    }

    public override Variant Clone()
    {
        IntegerVariant clone = new IntegerVariant();
        clone.Value = this.value;
        clone.SetParent(GetParent());
        return clone;
    }

    public override int TypeId
    {
        get
        {
            return 8;
        }
    }
    
    public override Variant Assign(Variant source)
    {
        // The parent is copied first, so it stays changed if a conversion below throws.
        this.SetParent(source.GetParent());
        switch (source.TypeId)
        {
            // A boolean becomes 1 or 0 by way of Convert.ToByte.
            case 19: this.Value = (int)Convert.ToByte(((BooleanVariant)source).Value); break;
            case 10: this.Value = (int)((ByteVariant)source).ByteValue; break;
            case 13: this.Value = (int)((ShortValue)source).Value; break;
            case 8: this.Value = ((IntegerVariant)source).Value; break;
            case 4: this.Value = (int)((SByteWrapper)source).Value; break;
            case 20: this.Value = (int)((UShortValue)source).Value; break;
            // A long goes through Convert.ToInt32 and throws OverflowException outside int range,
            // while ulong and uint below are cast instead.
            case 7: this.Value = Convert.ToInt32(((LongValue)source).Value); break;
            case 22: this.Value = Convert.ToInt32(((EnumValueHolder)source).Value3()); break;
            case 5: this.Value = Convert.ToInt32(((ObjectValue)source).Value); break;
            case 15: this.Value = (int)((IntPtrVariant)source).Value; break;
            case 18: this.Value = (int)(uint)((NativeUIntValue)source).Value; break;
            case 21: this.Value = (int)((FloatValue)source).GetValue(); break;
            case 12: this.Value = (int)((DoubleValue)source).Value; break;
            case 11: this.Value = (int)((UInt64Value)source).Value; break;
            case 2: this.Value = (int)((UIntValue)source).GetValue(); break;
            default: throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
