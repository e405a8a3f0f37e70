/// <summary>
/// Holds an integer value and a unit code; the code is also passed to the base record. Both numeric
/// overrides return the value unchanged and ignore their unit argument. BuildName formats the value
/// with StyleResolver.ewet and appends UnitSuffixes[unit - 1], so naming takes unit codes 1 to 20,
/// and codes 1 and 18 add no suffix. SetName always throws CodedException 15. Equality needs
/// another UnitDimension with equal GetCode() and value. The same instance is equal at once, and
/// any other type is unequal.
/// </summary>
internal sealed class UnitDimension : UnsupportedRecordBase
{
    private int _value;
    private short _unit;

    public UnitDimension(int value, short unit) : base(unit)
    {
        _value = value;
        _unit = unit;
    }

    protected static readonly string[] UnitSuffixes = new string[]
    {
        string.Empty,
        ResourceStrings2.GetString(-923332447),
        ResourceStrings2.GetString(-923524059),
        ResourceStrings2.GetString(-923300936),
        ResourceStrings2.GetString(-923524052),
        ResourceStrings2.GetString(-923276871),
        ResourceStrings2.GetString(-923276928),
        ResourceStrings2.GetString(-923276934),
        ResourceStrings2.GetString(-923457174),
        ResourceStrings2.GetString(-923457138),
        ResourceStrings2.GetString(-923524045),
        ResourceStrings2.GetString(-923524039),
        ResourceStrings2.GetString(-923524081),
        ResourceStrings2.GetString(-923524076),
        ResourceStrings2.GetString(-923338919),
        ResourceStrings2.GetString(-923524069),
        ResourceStrings2.GetString(-923523614),
        string.Empty,
        ResourceStrings2.GetString(-923505592),
        ResourceStrings2.GetString(-923505570)
    };

    public static UnitDimension Create(int value, short unit)
    {
        return new UnitDimension(value, unit);
    }

    public override float __n8139752b8cdeda437e5428d6(short unit)
    {
        return _value;
    }

    public override int GetInt32(short unit)
    {
        return _value;
    }

    public override string BuildName()
    {
        return _value.ToString(StyleResolver.ewet) + UnitSuffixes[_unit - 1];
    }

    public override void SetName(string value)
    {
        throw new CodedException(15);
    }

    protected override bool __n491795be1a5d34babf136db3(CodedValue value)
    {
        UnitDimension other = value as UnitDimension;
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        return GetCode().Equals(other.GetCode()) && _value.Equals(other._value);
    }
}
