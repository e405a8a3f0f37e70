using System;

/// <summary>Variant which holds a double value.</summary>
internal sealed class DoubleValue : Variant
{
    private double doubleValue;

    /// <summary>Gets or sets double value.</summary>
    public double Value
    {
        get
        {
            return doubleValue;
        }
        set
        {
            doubleValue = value;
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
        Value = Convert.ToDouble(value);
    }

    /// <summary>Clones content.</summary>
    /// <returns>The new <see cref="Variant"/> instance.</returns>
    public override Variant Clone()
    {
        DoubleValue cloned = new DoubleValue();
        cloned.Value = this.Value;
        // The style index is copied along with the value, so the clone formats the same as the
        // original.
        cloned.ApplyStyleIndex(this.StyleIndex);
        return cloned;
    }

    /// <summary>Gets type identifier that describes content.</summary>
    public override int TypeId
    {
        get
        {
            return 12;
        }
    }

    /// <summary>Copies content from specified parameter.</summary>
    /// <param name="cellContent">Source value.</param>
    public override Variant Assign(Variant cellContent)
    {
        // The style index is applied before the switch, so a source with an unsupported TypeId
        // still changes this instance's style before the throw at the default branch.
        this.ApplyStyleIndex(cellContent.StyleIndex);
        // Each case casts to the concrete class that owns that id; a Variant reporting an id that
        // does not match its class throws InvalidCastException.
        switch (cellContent.TypeId)
        {
            case 12:
                this.Value = ((DoubleValue)cellContent).Value;
                break;

            case 21:
                this.Value = ((FloatValue)cellContent).GetValue();
                break;

            case 10:
                this.Value = ((ByteVariant)cellContent).ByteValue;
                break;

            case 13:
                this.Value = ((ShortValue)cellContent).Value;
                break;

            case 8:
                this.Value = ((IntegerVariant)cellContent).Value;
                break;

            case 7:
                // Long and ulong values above 2^53 lose precision, e.g. 9007199254740993 becomes
                // 9007199254740992.
                this.Value = ((LongValue)cellContent).Value;
                break;

            case 4:
                this.Value = ((SByteWrapper)cellContent).Value;
                break;

            case 20:
                this.Value = ((UShortValue)cellContent).Value;
                break;

            case 2:
                this.Value = ((UIntValue)cellContent).GetValue();
                break;

            case 11:
                this.Value = ((UInt64Value)cellContent).Value;
                break;

            case 5:
                this.Value = Convert.ToDouble(((ObjectValue)cellContent).Value);
                break;

            default:
               // Every id not listed above is rejected, including the ids used for boolean, enum
               // and native integer variants.
               throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
