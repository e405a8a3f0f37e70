using System;

/// <summary>
/// Variant holding an unsigned 64-bit value.
/// </summary>
internal sealed class UInt64Value : Variant
{
    private ulong value;

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public ulong Value
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Gets the value as object.
    /// </summary>
    public override object ValueAsObject
    {
        get { return Value; }
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="source">The source value.</param>
    public override void SetValue2(object source)
    {
        if (source is short)
        {
            Value = (ulong)(short)source;
            return;
        }
        if (source is int)
        {
            Value = (ulong)(int)source;
            return;
        }
        if (source is long)
        {
            Value = (ulong)(long)source;
            return;
        }
        if (source is float)
        {
            Value = (ulong)(float)source;
            return;
        }
        if (source is double)
        {
            Value = (ulong)(double)source;
            return;
        }
        Value = Convert.ToUInt64(source);
    }

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    public override Variant Clone()
    {
        UInt64Value copy = new UInt64Value();
        copy.Value = value;
        copy.Name = Name;
        return copy;
    }

    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    public override int TypeId
    {
        get { return 11; }
    }

    /// <summary>
    /// Assigns the value of another variant.
    /// </summary>
    /// <param name="source">The source variant.</param>
    public override Variant Assign(Variant source)
    {
        Name = source.Name;
        switch (source.TypeId)
        {
            case 19:
                Value = Convert.ToByte(((BooleanVariant)source).Value);
                break;
            case 10:
                Value = ((ByteVariant)source).ByteValue;
                break;
            case 13:
                Value = (ulong)((ShortValue)source).Value;
                break;
            case 8:
                Value = (ulong)((IntegerVariant)source).Value;
                break;
            case 4:
                Value = (ulong)((SByteWrapper)source).Value;
                break;
            case 20:
                Value = ((UShortValue)source).Value;
                break;
            case 2:
                Value = ((UIntValue)source).GetValue();
                break;
            case 7:
                Value = (ulong)((LongValue)source).Value;
                break;
            case 11:
                Value = ((UInt64Value)source).Value;
                break;
            case 22:
                Value = Convert.ToUInt64(((EnumValueHolder)source).Value3());
                break;
            case 5:
                Value = Convert.ToUInt64(((ObjectValue)source).Value);
                break;
            case 15:
                Value = (ulong)(long)((IntPtrVariant)source).Value;
                break;
            case 18:
                Value = (ulong)((NativeUIntValue)source).Value;
                break;
            case 21:
                Value = (ulong)((FloatValue)source).GetValue();
                break;
            case 12:
                Value = (ulong)((DoubleValue)source).Value;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
