/// <summary>
/// Describes the non-inherited Bottom property for CSS value resolution. Its name comes from the
/// string table and its initial value is the default value set. One keyword table holding a single
/// entry is built once in the static constructor and shared by every instance: GetEntries hands out
/// that same dictionary, not a copy.
/// </summary>
internal sealed class BottomAnchoredElement : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static BottomAnchoredElement()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.DefaultValue);
    }

    public BottomAnchoredElement()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522928312);
    }

    public override CssProperty2 GetProperty()
    {
        return CssProperty2.Bottom;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return CssValues.CssValueSet.DefaultValue;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
