/// <summary>
/// Offers typed read accessors that each fetch one vat-keyed value through the base class's ecnj
/// and cast it to the expected type, plus a ValueConverter built from the same owner.
/// </summary>
internal sealed class PropertyValueReader : PropertyBase
{
    private readonly ValueConverter converter;

    public PropertyValueReader(dkl owner) : base(owner)
    {
        // The converter is created once, and GetConverter returns this same instance on every
        // call.
        converter = new ValueConverter(owner);
    }

    internal ErrorBarType ReadHandle()
    {
        // The value-type casts throw if ecnj returns null or a boxed value of another type.
        // ReadName and ReadLabel cast to string, so a null value passes through them.
        return (ErrorBarType)ecnj(vat.Handle);
    }

    internal bool ReadFlag()
    {
        return (bool)ecnj(vat.Flag);
    }

    internal double ReadRatio()
    {
        return (double)ecnj(vat.Ratio);
    }

    internal string ReadName()
    {
        return (string)ecnj(vat.Name);
    }

    internal double ReadOffset()
    {
        return (double)ecnj(vat.Offset);
    }

    internal double ReadScale()
    {
        return (double)ecnj(vat.Scale);
    }

    internal bool ReadEnabled()
    {
        return (bool)ecnj(vat.Enabled);
    }

    internal double ReadWeight()
    {
        return (double)ecnj(vat.Weight);
    }

    internal string ReadLabel()
    {
        return (string)ecnj(vat.Label);
    }

    internal SplineType ReadStyle()
    {
        return (SplineType)ecnj(vat.Style);
    }

    internal bool ReadVisible()
    {
        return (bool)ecnj(vat.Visible);
    }

    internal Border4 ReadBorder()
    {
        return (Border4)ecnj(vat.Border);
    }

    internal int ReadCount()
    {
        return (int)ecnj(vat.Count);
    }

    internal int ReadIndex()
    {
        return (int)ecnj(vat.Index);
    }

    internal bool ReadLocked()
    {
        return (bool)ecnj(vat.Locked);
    }

    internal ValueConverter GetConverter()
    {
        return converter;
    }
}
