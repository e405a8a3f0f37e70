/// <summary>
/// Describes the column-fill CSS property: a shared lookup maps two names from the string table to
/// the Auto and Balance values, Balance is the default kind, and the property is never hidden.
/// </summary>
internal sealed class ColumnFillInfo : PropertyBase
{
    /// <summary>
    /// Built once by the static constructor and shared by every instance; GetLookup hands out this
    /// same dictionary.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> lookup;

    static ColumnFillInfo()
    {
        lookup = new NamedDictionary<ValueCodeBase>();
        lookup.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        lookup.Set(StringTable.GetString(1522927354), CssValues.CssValueSet.Balance);
    }

    public ColumnFillInfo()
    {
    }

    public override string GetColumnName()
    {
        return StringTable.GetString(1522948025);
    }

    public override CssProperty2 GetFillMode()
    {
        return CssProperty2.ColumnFill;
    }

    public override bool GetIsHidden()
    {
        return false;
    }

    public override ValueCodeBase GetKind()
    {
        return CssValues.CssValueSet.Balance;
    }

    public override NamedDictionary<ValueCodeBase> GetLookup()
    {
        return lookup;
    }
}
