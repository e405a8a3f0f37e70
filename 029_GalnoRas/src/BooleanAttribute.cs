/// <summary>
/// Stores one bool as a value node of kind 15 and converts between it and other node kinds.
/// SetValue3 and CopyFrom turn foreign values into the flag through System.Convert.ToBoolean. Clone
/// and CopyFrom also carry the origin across, so a copied node keeps the same origin as its source.
/// </summary>
internal sealed class BooleanAttribute : ValueNode
{
    private bool _value;

    public BooleanAttribute() : base(15) { }

    public bool Enabled
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object Value21()
    {
        return Enabled;
    }

    public override void SetValue3(object value)
    {
        // Convert.ToBoolean gives false for null and true for any nonzero number. A string must
        // read "True" or "False" in any case, or a FormatException is thrown.
        Enabled = System.Convert.ToBoolean(value);
    }

    public override ValueNode CopyFrom(ValueNode src)
    {
        // The origin is taken before the kind is checked, so an unlisted kind still leaves this
        // node with the source's origin when the exception is thrown.
        SetOrigin(src.GetOrigin());
        switch (src.GetKind())
        {
            case 15: Enabled = ((BooleanAttribute)src).Enabled; break;
            // Numeric sources map zero to false and any other value to true, e.g. 5 gives true.
            case 1: Enabled = System.Convert.ToBoolean(((SizeHolder)src).GetValue()); break;
            case 13: Enabled = System.Convert.ToBoolean(((Int64Variant)src).GetValue()); break;
            case 26: Enabled = System.Convert.ToBoolean(((Int16Value)src).GetValue()); break;
            case 3: Enabled = System.Convert.ToBoolean(((UnsignedIntegerValue)src).GetValue()); break;
            case 14: Enabled = System.Convert.ToBoolean(((UlongValue)src).GetValue()); break;
            case 16: Enabled = System.Convert.ToBoolean(((UInt16Variant)src).GetValue()); break;
            case 0: Enabled = System.Convert.ToBoolean((object)((HandleValueNode)src).GetHandle()); break;
            case 20: Enabled = System.Convert.ToBoolean((object)((NumericValue)src).Value2()); break;
            case 7: Enabled = System.Convert.ToBoolean(((ObjectValue)src).GetValue()); break;
            case 17: Enabled = System.Convert.ToBoolean(((SByteValue)src).GetValue()); break;
            case 12: Enabled = System.Convert.ToBoolean(((ByteValue)src).GetNumber()); break;
            case 19: Enabled = System.Convert.ToBoolean((object)((EnumProperty)src).GetValue()); break;
            default: throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueNode Clone()
    {
        var clone = new BooleanAttribute();
        clone.Enabled = _value;
        clone.SetOrigin(GetOrigin());
        return clone;
    }
}
