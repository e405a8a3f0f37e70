using System;

internal sealed class BoundedCursor : ParityConditionBase
{
    public BoundedCursor(Context container, int debugSeq) : base(container, debugSeq)
    {
    }

    /// <summary>
    /// Returns false whenever ebcm() is true, and otherwise returns whatever the base class
    /// decides.
    /// </summary>
    internal override bool HasNonZeroKind()
    {
        if (ebcm())
        {
            return false;
        }
        return base.HasNonZeroKind();
    }

    internal override NodeType2 Kind()
    {
        return NodeType2.BoundedCursor;
    }
}

internal sealed class ArrayValue : Datum
{
    private System.Array data;

    public ArrayValue() : base(9)
    {
    }

    public System.Array Data()
    {
        return data;
    }

    public void Data(System.Array value)
    {
        data = value;
    }

    public override object GetValue()
    {
        return Data();
    }

    /// <summary>
    /// The cast throws InvalidCastException for a non-null value that is not an array, while null
    /// is stored as is.
    /// </summary>
    public override void SetValue(object value)
    {
        Data((System.Array)value);
    }

    /// <summary>
    /// The clone holds the same array instance, so changes to the elements show through both
    /// objects.
    /// </summary>
    public override Datum Clone()
    {
        ArrayValue clone = new ArrayValue();
        clone.Data(data);
        clone.drei(dreh());
        return clone;
    }

    public override Datum Merge(Datum value)
    {
        // This runs before the type check, so a source that ends in the exception below has
        // already changed this object through drei.
        this.drei(value.dreh());
        switch (value.dreg())
        {
            case 9:
                Data(((ArrayValue)value).Data());
                break;
            // A source whose dreg() is 7 is read through agzp() and cast to an array.
            case 7:
                Data((System.Array)((ArrayReference)value).agzp());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
