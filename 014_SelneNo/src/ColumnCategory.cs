/// <summary>
/// Describes a column-count CSS property that is writable and whose default is CssValueSet.auad. A
/// static dictionary, built once per process, holds one named entry that maps to that same value.
/// </summary>
internal sealed class ColumnCategory : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static ColumnCategory()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
    }

    public ColumnCategory()
    {
    }

    public override string DisplayName
    {
        get
        {
            return StringTable.GetString(1522948044);
        }
    }

    public override CssProperty2 DataKind
    {
        get
        {
            return CssProperty2.ColumnCount;
        }
    }

    public override bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auad;
    }

    /// <summary>
    /// Returns the one shared static dictionary, so any change made to it is seen by every
    /// instance.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
