/// <summary>
/// Wraps a single float as a BaseValue and exposes it through IConvertible. Only Value is
/// serialized to JSON, by opt-in. AsDouble widens the float, AsInt32 and ToInt32 truncate through
/// that double, and the other conversions are handed to System.Convert.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal class FloatValue4 : BaseValue, System.IConvertible
{
    private float value;

    public FloatValue4(float value)
    {
        Value = value;
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public float Value
    {
        get
        {
            return value;
        }
        private set
        {
            this.value = value;
        }
    }

    public double AsDouble()
    {
        return Value;
    }

    /// <summary>
    /// The cast truncates toward zero: 2.9f gives 2 and -2.9f gives -2.
    /// </summary>
    public int AsInt32()
    {
        return (int)AsDouble();
    }

    /// <summary>
    /// Value is a float, so the clone holds its own copy of it.
    /// </summary>
    public override BaseValue Clone()
    {
        return new FloatValue4(Value);
    }

    public System.TypeCode GetTypeCode()
    {
        return System.TypeCode.Single;
    }

    public float ToSingle(System.IFormatProvider provider)
    {
        return Value;
    }

    public double ToDouble(System.IFormatProvider provider)
    {
        return AsDouble();
    }

    public int ToInt32(System.IFormatProvider provider)
    {
        return AsInt32();
    }

    /// <summary>
    /// Any nonzero value, including NaN, gives true.
    /// </summary>
    public bool ToBoolean(System.IFormatProvider provider)
    {
        return System.Convert.ToBoolean(Value, provider);
    }

    public byte ToByte(System.IFormatProvider provider)
    {
        return System.Convert.ToByte(Value, provider);
    }

    /// <summary>
    /// System.Convert has no float-to-char conversion and throws InvalidCastException; ToDateTime
    /// below does the same.
    /// </summary>
    public char ToChar(System.IFormatProvider provider)
    {
        return System.Convert.ToChar(Value, provider);
    }

    public System.DateTime ToDateTime(System.IFormatProvider provider)
    {
        return System.Convert.ToDateTime(Value, provider);
    }

    public decimal ToDecimal(System.IFormatProvider provider)
    {
        return System.Convert.ToDecimal(Value, provider);
    }

    /// <summary>
    /// Unlike ToInt32, System.Convert rounds to the nearest integer with ties to even: 2.6f gives 3
    /// here but 2 from ToInt32, and 2.5f gives 2.
    /// </summary>
    public short ToInt16(System.IFormatProvider provider)
    {
        return System.Convert.ToInt16(Value, provider);
    }

    public long ToInt64(System.IFormatProvider provider)
    {
        return System.Convert.ToInt64(Value, provider);
    }

    public sbyte ToSByte(System.IFormatProvider provider)
    {
        return System.Convert.ToSByte(Value, provider);
    }

    public string ToString(System.IFormatProvider provider)
    {
        return Value.ToString(provider);
    }

    public object ToType(System.Type conversionType, System.IFormatProvider provider)
    {
        return System.Convert.ChangeType(Value, conversionType, provider);
    }

    public ushort ToUInt16(System.IFormatProvider provider)
    {
        return System.Convert.ToUInt16(Value, provider);
    }

    public uint ToUInt32(System.IFormatProvider provider)
    {
        return System.Convert.ToUInt32(Value, provider);
    }

    public ulong ToUInt64(System.IFormatProvider provider)
    {
        return System.Convert.ToUInt64(Value, provider);
    }
}
