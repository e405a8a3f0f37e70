/// <summary>
/// Resolves CssProperty2.ColumnGap as a single-line property whose default and only keyed entry are
/// CssValueSet.auaf, with its key name and entry key taken from StringTable.
/// </summary>
sealed class ColumnGapOption : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> timelineProperty;

    static ColumnGapOption()
    {
        // The table is built once for the type and shared by every instance, and GetEntries
        // returns that same object.
        timelineProperty = new NamedDictionary<ValueCodeBase>();
        timelineProperty.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
    }

    public ColumnGapOption()
        : base()
    {
    }

    public override string GetKeyName()
    {
        return StringTable.GetString(1522948011);
    }

    public override CssProperty2 GetGapKind()
    {
        return CssProperty2.ColumnGap;
    }

    public override bool IsMultiline()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return timelineProperty;
    }
}
