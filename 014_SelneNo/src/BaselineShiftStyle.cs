/// <summary>
/// Describes a non-inherited CSS property with three named keywords, each mapped to a value code,
/// and auau as the default value. The keyword table is built once in the static constructor.
/// GetEntries returns that one shared table, so any change made through it affects every instance.
/// </summary>
internal sealed class BaselineShiftStyle : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static BaselineShiftStyle()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522928260), CssValues.CssValueSet.auau);
        entries.Set(StringTable.GetString(1522927469), CssValues.CssValueSet.auav);
        entries.Set(StringTable.GetString(1522927447), CssValues.CssValueSet.auaw);
    }

    public BaselineShiftStyle()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522947177);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetPropertyId()
    {
        return CssProperty2.BaselineShift;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// The default is the same value code that the first registered keyword maps to.
    /// </summary>
    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.auau;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
