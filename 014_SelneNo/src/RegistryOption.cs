/// <summary>
/// Supplies fixed answers to the TokenResolver overrides: a one-entry table mapping a string-table
/// name to the Initial value, a string-table label, the DropInitialSize mode, a disabled flag, and
/// Initial as the default.
/// </summary>
internal sealed class RegistryOption : TokenResolver
{
    private static readonly NamedDictionary<ValueCodeBase> entries;

    static RegistryOption()
    {
        // Built once by the static constructor, so every instance and every GetEntries caller
        // shares this same dictionary.
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Add(StringTable.GetString(1522926965), CssValues.CssValueSet.Initial);
    }

    public override string GetLabel()
    {
        return StringTable.GetString(1522946363);
    }

    public override CssProperty2 GetDropMode()
    {
        return CssProperty2.DropInitialSize;
    }

    public override bool IsEnabled()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Initial;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
