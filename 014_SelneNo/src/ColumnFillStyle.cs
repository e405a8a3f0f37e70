/// <summary>
/// Describes the CSS column-fill property. Its keyword lookup maps two names to the Auto and
/// Balance values, empty values are rejected, and the default root value is Balance.
/// </summary>
internal sealed class ColumnFillStyle : NamedValueReader
{
    private static readonly Registry<ValueBase> lookup;

    /// <summary>
    /// The registry is built once per type and shared by every instance through GetLookup.
    /// </summary>
    static ColumnFillStyle()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
        lookup.Add(StringDecoder.DecodeString(312695469), ValueCatalog.StandardProperties.Balance);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675182);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.ColumnFill;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Balance;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
